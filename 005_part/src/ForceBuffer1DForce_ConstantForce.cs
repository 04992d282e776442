/*
 * Adds a fixed acceleration to every entry of a ForceBuffer1D's tempAccelerations in a parallel
 * job, adding to whatever other force systems have written into the same array.
 */
using UnityEngine;
using Unity.Collections;
using Unity.Jobs;

public class ForceBuffer1DForce_ConstantForce : AutoSystemData<ForceBuffer1DForce_ConstantForce>
{
    public float force;

    public class Sys : UpdateSystem
    {
        struct Job : IJobParallelFor
        {
            public NativeArray<float> accelerations;
            public float force;

            public void Execute(int index)
            {
                accelerations[index] += force;
            }
        }

        public override void OnUpdate()
        {
            UpdateSystem.JobForEach((ForceBuffer1DForce_ConstantForce obj, ForceBuffer1D forceBuffer) =>
            {
                var job = new Job()
                {
                    accelerations = forceBuffer.tempAccelerations,
                    force = obj.force,
                };
                // The item count comes from tempPositions, so tempAccelerations must be at least
                // that long.
                return job.Schedule(forceBuffer.tempPositions.Length, 32);
            });
        }
    }
}
