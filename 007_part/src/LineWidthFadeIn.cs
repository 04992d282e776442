/*
 * Multiplies each width by a smoothstep of its distance along the line, which tapers the start of
 * the line up to full width.
 */
using Playables.SystemFramework;
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;

public class LineWidthFadeIn : AutoSystemData<LineWidthFadeIn>
{
    public FloatRange range;
    
    public class Sys : SimpleSystem<LineWidthFadeIn>
    {
        protected override void OnUpdateInstance(LineWidthFadeIn obj)
        {
            var length = obj.GetComponent<LineLength>();
            // An object missing the length or width component is skipped instead of failing.
            if (!length)
            {
                return;
            }
            var widths= obj.GetComponent<LineWidth>();
            if (!widths)
            {
                return;
            }
        
            var job = new Job()
            {
                widths = widths.widths,
                lengthsAlongLine = length.lengthsAlongLine,
                range = obj.range
            };
            JobHandle handle = job.Schedule(widths.widths.Length, 32);
            // Completing at once makes the widths final before this method returns.
            handle.Complete();
        }
    }
    
    struct Job : IJobParallelFor
    {
        [ReadOnly]
        public NativeArray<float> lengthsAlongLine;
        public NativeArray<float> widths;
        public FloatRange range;

        public void Execute(int index)
        {
            var dist = lengthsAlongLine[index];
            // With range 0 to 2, distances 0, 1 and 2 scale the width by 0, 0.5 and 1; past max
            // the width is unchanged.
            widths[index] *= math.smoothstep(range.min, range.max, dist);
        }
    }
}
