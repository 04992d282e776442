/*
 * Adds a drag-like acceleration that pulls each body in the target group toward the velocity of
 * the Fluid1DCell at its position. For each group it gathers the cells on the main thread, then
 * schedules a parallel job over the ForceBuffer1D native lists. It therefore belongs between
 * ForceBuffer1D's copy-out and write-back.
 */
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;

public class ForceBuffer1DForce_FluidForce : AutoSystemData<ForceBuffer1DForce_FluidForce>
{
    public float forceMultiplier = 1f;

    public class Sys : UpdateSystem
    {
        struct Job : IJobParallelFor
        {
            [DeallocateOnJobCompletion, ReadOnly]
            public NativeArray<float2> fluidCells;
            public NativeArray<float> accelerations;
            public NativeArray<float> velocities;

            public float forceMultiplier;
            
            public float dt;
            
            public void Execute(int index)
            {
                var targetVelocity = ((Fluid1DCell) fluidCells[index]).velocity;
                // Dividing the gap by dt makes acceleration times dt equal the gap. For example,
                // target 2, velocity 1, dt 0.02 and multiplier 1 add 50, which is a velocity
                // change of 1 over one step.
                accelerations[index] += (targetVelocity - velocities[index]) / dt * forceMultiplier;
            }
        }
        
        public override void OnUpdate()
        {
            JobForEach<ForceBuffer1DForce_FluidForce, ForceBuffer1D>((obj, forceBuffer) =>
            {
                var targetObject = ForceBufferTargetUtils.GetForceTarget(obj.gameObject);
                var objectGroup = targetObject.GetComponent<PhysicsBody1DGroup>();

                // This TempJob array is released by the job itself through
                // DeallocateOnJobCompletion.
                var fluidCells = new NativeArray<float2>(forceBuffer.tempPositions.Length, Allocator.TempJob);
                for (int i = 0; i < objectGroup.objects.Count; i++)
                {
                    fluidCells[i] = objectGroup.objects[i].GetComponent<Fluid1DCellAtPosition>().cell;
                }

                var job = new Job()
                {
                    velocities = forceBuffer.tempVelocities,
                    accelerations = forceBuffer.tempAccelerations,
                    forceMultiplier = obj.forceMultiplier,
                    fluidCells = fluidCells,
                    dt = PhysicsTime.dt,
                };

                return job.Schedule(forceBuffer.tempPositions.Length, 32);
            });
        }
    }
}
