/*
 * Marker component whose job system zeroes every LineWidth width in parallel. It returns the
 * handle rather than completing it, and gives systems that add to widths, like
 * LineWidthFromFluidSystem, a zero base.
 */
using UnityEngine;
using Unity.Jobs;
using Unity.Collections;
using Debug = UnityEngine.Debug;

public class LineWidthReset : AutoSystemData<LineWidthReset>
{
    
}

public class LineResetWidthSystem_Update : JobUpdateSystemBase<LineWidthReset>
{
    protected override JobHandle OnUpdateInstance(LineWidthReset obj)
    {
        var lineWidth = obj.GetComponent<LineWidth>();

        var job = new Job
        {
            widths = lineWidth.widths
        };

        return job.Schedule(lineWidth.widths.Length, 64);
    }

    struct Job : IJobParallelFor
    {
        public NativeArray<float> widths;

        public void Execute(int index)
        {
            widths[index] = 0;
        }
    }
}
