/*
 * Keeps one direction for each line point. In a parallel job per object, it sets each interior
 * tangent to the normalized vector from the previous point to the next.
 */
using Playables.SystemFramework;
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;

public class LineTangents : AutoSystemData<LineTangents>
{
    public NativeList<float3> tangents;
    
    void Awake()
    {
        tangents = new NativeList<float3>(Allocator.Persistent);
    }

    void OnDestroy()
    {
        tangents.Dispose();
    }
    
    public class GenerateFromPositionsSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            JobForEach((LineTangents tangents, LinePositions pos) =>
            {
                Job job = new Job()
                {
                    tangents = tangents.tangents,
                    positions = pos.positions,
                };
                // The job count follows the length of the tangent list, so positions must have at
                // least as many points.
                return job.Schedule(tangents.tangents.Length, 32);
            });
        }
    
        struct Job : IJobParallelFor
        {
            public NativeArray<float3> tangents;
            [ReadOnly]
            public NativeArray<float3> positions;

            public void Execute(int index)
            {
                // The endpoints lack a neighbour on one side, so they keep whatever value they
                // already hold.
                if (index == 0 || index == tangents.Length - 1)
                {
                    return;
                }

                var p1 = positions[index + 1];
                var p0 = positions[index - 1];
                
                // This is a central difference that ignores the point itself: neighbours (0,0,0)
                // and (2,2,0) give about (0.707,0.707,0).
                tangents[index] = math.normalize(p1 - p0);
            }
        }
    }
}
