/*
 * Pushes each entry of a ForceBuffer1D toward a target speed by adding to its temporary
 * accelerations in a parallel job, scaled by a force factor.
 */
using UnityEngine;
using Unity.Collections;
using Unity.Jobs;

public class ForceBuffer1DForce_ForceToTargetSpeed : AutoSystemData<ForceBuffer1DForce_ForceToTargetSpeed>
{
    [System.Serializable]
    public struct Settings
    {
        public float targetSpeed;
        public float force;
    }

    public Settings settings = new Settings()
    {
        targetSpeed = 3,
        force = 1,
    };

    public class Sys : UpdateSystem
    {
        struct Job : IJobParallelFor
        {
            public NativeArray<float> accelerations;
            public NativeArray<float> velocities;
            public Settings settings;
            public float dt;

            public void Execute(int index)
            {
                // Dividing the speed error by dt means force 1 closes the gap in one step:
                // targetSpeed 3, velocity 1 and dt 0.02 add 100, and 100 × 0.02 is the missing 2.
                accelerations[index] += (settings.targetSpeed - velocities[index]) / dt * settings.force;
            }
        }

        public override void OnUpdate()
        {
            UpdateSystem.JobForEach((ForceBuffer1DForce_ForceToTargetSpeed obj, ForceBuffer1D forceBuffer) =>
            {
                var job = new Job()
                {
                    velocities = forceBuffer.tempVelocities,
                    accelerations = forceBuffer.tempAccelerations,
                    settings = obj.settings,
                    dt = PhysicsTime.dt,
                };
                // The count comes from tempPositions, so tempVelocities and tempAccelerations must
                // hold at least that many entries.
                return job.Schedule(forceBuffer.tempPositions.Length, 32);
            });
        }
    }
}
