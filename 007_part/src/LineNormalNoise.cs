/*
 * Adds Perlin noise, sampled by distance along the line, to each point's normal offset in a
 * parallel job, so the line wobbles sideways once the offsets are applied to the positions.
 */
using Playables.SystemFramework;
using Unity.Collections;
using Unity.Jobs;
using UnityEngine;

public class LineNormalNoise : AutoSystemData<LineNormalNoise>
{
    public float offset;
    public float amplitude = 1;
    public float scale = 1;
    
    public class Sys : JobUpdateSystemBase<LineNormalNoise>
    {
        protected override JobHandle OnUpdateInstance(LineNormalNoise obj)
        {
            var lineLength = obj.GetComponent<LineLength>();
            var normalOffsets = obj.GetComponent<LineNormalOffsets>();
            var startOffset = obj.GetComponent<LineStartOffset>();
        
            var job = new Job()
            {
                amplitude = obj.amplitude,
                scale = obj.scale,
                normalOffsets = normalOffsets.normalOffsets,
                lengthsAlongLine = lineLength.lengthsAlongLine,
                offset = startOffset.offset / obj.scale + obj.offset
            };
            return job.Schedule(lineLength.lengthsAlongLine.Length, 64);
        }
        
        struct Job : IJobParallelFor
        {
            public float offset;
            public float amplitude;
            public float scale;
            public NativeArray<float> lengthsAlongLine;
            public NativeArray<float> normalOffsets;

            public void Execute(int index)
            {
                // PerlinNoise returns roughly 0..1; subtracting .5 and doubling centres it on
                // about -1..1 before amplitude scales it.
                var noise = Mathf.PerlinNoise(lengthsAlongLine[index] / scale + offset, 0) - .5f;
                noise *= 2;
                noise *= amplitude;
                // This adds rather than assigns, so it stacks with other writers to the same
                // offsets.
                normalOffsets[index] += noise;
            }
        }
    }
}
