/*
 * Sets every normal offset of the object to zero in a parallel job, so additive writers such as
 * the noise system start from zero instead of piling onto earlier values.
 */
using Playables.SystemFramework;
using Unity.Collections;
using Unity.Jobs;
using UnityEngine;

public class LineNormalReset : AutoSystemData<LineNormalReset>
{
    public class Sys : JobUpdateSystemBase<LineNormalReset>
    {
        protected override JobHandle OnUpdateInstance(LineNormalReset obj)
        {
            var normalOffsets = obj.GetComponent<LineNormalOffsets>();
        
            Job job = new Job()
            {
                normalOffsets = normalOffsets.normalOffsets,
            };
            return job.Schedule(normalOffsets.normalOffsets.Length, 64);
        }

        struct Job : IJobParallelFor
        {
            public NativeArray<float> normalOffsets;

            public void Execute(int index)
            {
                normalOffsets[index] = 0;
            }
        }
    }
}
