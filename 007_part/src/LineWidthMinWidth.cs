/*
 * Clamps every line width between a minimum and a maximum in a parallel job.
 */
using Playables.SystemFramework;
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;

public class LineWidthMinWidth : AutoSystemData<LineWidthMinWidth>
{
    public float minWidth = .1f;
    /// <summary>
    /// The infinite default leaves widths unbounded above, so only minWidth applies unless this is
    /// set.
    /// </summary>
    public float maxWidth = float.PositiveInfinity;
}

public class LineWidthMinWidthSystem_Update : JobUpdateSystemBase<LineWidthMinWidth>
{
    protected override JobHandle OnUpdateInstance(LineWidthMinWidth obj)
    {
        var lineWidth = obj.GetComponent<LineWidth>();

        var job = new Job()
        {
            minWidth = obj.minWidth,
            maxWidth = obj.maxWidth,
            widths = lineWidth.widths,
        };
        return job.Schedule(lineWidth.widths.Length, 64);
    }

    struct Job : IJobParallelFor
    {
        public float minWidth;
        public float maxWidth;
        public NativeArray<float> widths;

        public void Execute(int index)
        {
            // With min 0.1 and max 2, widths 0.05, 1 and 3 become 0.1, 1 and 2.
            widths[index] = math.clamp(widths[index], minWidth, maxWidth);
        }
    }
}
