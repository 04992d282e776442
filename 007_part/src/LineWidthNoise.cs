/*
 * Adds Perlin noise, sampled by distance along the line, to every width in a parallel job.
 */
using Playables.SystemFramework;
using Unity.Collections;
using Unity.Jobs;
using UnityEngine;

public class LineWidthNoise : AutoSystemData<LineWidthNoise>
{
    public float amplitude = 1;
    public float scale = 1;
    
    public class Sys : JobUpdateSystemBase<LineWidthNoise>
    {
        protected override JobHandle OnUpdateInstance(LineWidthNoise obj)
        {
            var lineLength = obj.GetComponent<LineLength>();
            var widths = obj.GetComponent<LineWidth>();
            var startOffset = obj.GetComponent<LineStartOffset>();

            var job = new Job()
            {
                amplitude = obj.amplitude,
                scale = obj.scale,
                widths = widths.widths,
                lengthsAlongLine = lineLength.lengthsAlongLine,
                offset = startOffset.offset / obj.scale
            };
            return job.Schedule(widths.widths.Length, 64);
        }
        
        struct Job : IJobParallelFor
        {
            public float offset;
            public float amplitude;
            public float scale;
            public NativeArray<float> lengthsAlongLine;
            public NativeArray<float> widths;

            public void Execute(int index)
            {
                // Perlin output near 0..1 plus 1 gives roughly 1..2, so a positive amplitude
                // widens the line. For example, amplitude 0.5 adds about 0.5 to 1.
                var noise = Mathf.PerlinNoise(lengthsAlongLine[index] / scale + offset, 0) + 1;
                noise *= amplitude;
                widths[index] += noise;
            }
        }
    }
}
