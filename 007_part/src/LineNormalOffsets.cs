/*
 * Stores one sideways offset for each line point and moves the points by it. InitCountFromLineSys
 * sizes the offsets to the point count. ApplyToPosSys schedules one job per object, which pushes
 * each position along the direction perpendicular to its tangent in the XY plane.
 */
using Playables.SystemFramework;
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;

public class LineNormalOffsets : AutoSystemData<LineNormalOffsets>
{
    public NativeList<float> normalOffsets;
    
    void Awake()
    {
        normalOffsets = new NativeList<float>(Allocator.Persistent);
    }

    void OnDestroy()
    {
        normalOffsets.Dispose();
    }

    public class InitCountFromLineSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach(((LineNormalOffsets obj, LinePositions line) =>
            {
                NativeListUtils.Resize(obj.normalOffsets, line.positions.Length);
            }));
        }
    }

    public class ApplyToPosSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            JobForEach((LineNormalOffsets normalOffsets, LinePositions positions, LineTangents tangents) =>
            {
                Job job = new Job()
                {
                    position = positions.positions,
                    tangents = tangents.tangents,
                    normalOffset = normalOffsets.normalOffsets,
                };
                return job.Schedule();
            });
        }
    
        struct Job : IJob
        {
            public NativeArray<float3> position;
            [ReadOnly]
            public NativeArray<float3> tangents;
            [ReadOnly]
            public NativeArray<float> normalOffset;
            public void Execute()
            {
                // The loop runs over the length of the offsets, so positions and tangents need at
                // least as many entries.
                for (int i = 0; i < normalOffset.Length; i++)
                {
                    // Crossing with +Z turns the tangent within the XY plane. Tangent (1,0,0)
                    // gives (0,-1,0), so a positive offset moves a point heading toward +X toward
                    // -Y.
                    position[i] += normalOffset[i] * math.cross(tangents[i], new float3(0, 0, 1));
                }
            }
        }
    }
}
