/*
 * Smooths line widths by repeated three-point averaging in a single job, keeping both endpoints
 * fixed. Each pass swaps roles between the width list and a temporary array. iterationCount sets
 * the number of passes, and values below 1 schedule nothing.
 */
using System.Collections.Generic;
using Playables.SystemFramework;
using Unity.Collections;
using Unity.Jobs;
using UnityEngine;

public class LineWidthSmooth : AutoSystemData<LineWidthSmooth>
{
    public int iterationCount = 1;
}

public class LineWidthSmoothSystem_Update : JobUpdateSystemBase<LineWidthSmooth>
{
    protected override JobHandle OnUpdateInstance(LineWidthSmooth obj)
    {
        if (obj.iterationCount < 1)
        {
            return new JobHandle();
        }
        
        var lineWidth = obj.GetComponent<LineWidth>();

        // No clearing is needed, since each pass writes every destination entry before the next
        // pass reads it; DeallocateOnJobCompletion frees the array after the job.
        var tempWidths = new NativeArray<float>(lineWidth.widths.Length, Allocator.TempJob, NativeArrayOptions.UninitializedMemory);
        
        var job = new SmoothJob()
        {
            iterationCount = obj.iterationCount,
            widths = lineWidth.widths,
            tempWidths = tempWidths,
        };
        return job.Schedule();
    }

    struct SmoothJob : IJob
    {
        public int iterationCount;

        public NativeArray<float> widths;

        [DeallocateOnJobCompletion]
        public NativeArray<float> tempWidths;

        public void Execute()
        {
            var isTempActive = false;

            if (widths.Length == 0)
            {
                return;
            }
        
            for (int i = 0; i < iterationCount; i++)
            {
                // The buffers swap each pass so that a pass never reads values it has already
                // overwritten.
                var srcWidths = isTempActive ? tempWidths : widths;
                var dstWidths = isTempActive ? widths : tempWidths;

                for (int index = 1; index < srcWidths.Length - 1; index++)
                {
                    var prev = srcWidths[Mathf.Max(index - 1, 0)];
                    var curr = srcWidths[index];
                    var next = srcWidths[Mathf.Min(index + 1, srcWidths.Length - 1)];
                    
                    // Widths 3, 0, 3 give a middle value of (0+3+3)/3 = 2 after one pass.
                    dstWidths[index] = (curr + prev + next) / 3;
                }

                dstWidths[0] = srcWidths[0];
                dstWidths[srcWidths.Length - 1] = srcWidths[srcWidths.Length - 1];

                isTempActive = !isTempActive;
            }

            // An odd pass count leaves the result in the temporary array, so it is copied back.
            if (isTempActive)
            {
                tempWidths.CopyTo(widths);
            }
        }
    }
}
