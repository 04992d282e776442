/*
 * Applies the accumulated buffer forces to the buffer velocities with one explicit Euler step, so
 * it must run after the force systems and before velocities are written back.
 */
using Unity.Jobs;
using Unity.Collections;
using Unity.Mathematics;
using UnityEngine;

public class ForceBuffer_Integrate : AutoSystemData<ForceBuffer_Integrate>
{
  public class Sys : SimpleSystem<ForceBuffer_Integrate>
  {
    struct ApplyForceJob : IJobParallelFor
    {
      public float dt;
      public NativeArray<float2> velocities;

      [Unity.Collections.ReadOnly]
      public NativeArray<float2> forces;

      public void Execute(int index)
      {
        // There is no mass term, so force (10,0) with dt 0.02 adds (0.2,0) to the velocity.
        velocities[index] += forces[index] * dt;
      }
    }

    protected override void OnUpdateInstance(ForceBuffer_Integrate obj)
    {
      var forceBufferComponent = obj.GetComponent<ForceBuffer>();
      var applyForceJob = new ApplyForceJob()
      {
        dt = PhysicsTime.dt,
        velocities = forceBufferComponent.velocities,
        forces = forceBufferComponent.forces
      };
      JobHandle updateParticleJobHandle = applyForceJob.Schedule(
        forceBufferComponent.forces.Length,
        32,
        new JobHandle());
      // Completes at once so the write-back systems see the updated velocities.
      updateParticleJobHandle.Complete();
    }
  }
}
