/*
 * Adds one constant force, built from an angle and a magnitude, to every element of the force
 * buffer. It does so through a parallel job that finishes before the update returns.
 */
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;

[RequireComponent(typeof(ForceBuffer))]
public class ForceBufferForce_Direction : AutoSystemData<ForceBufferForce_Direction>
{
  public float angle;
  public float force = 100;

}
public class ForceBufferForce_DirectionSystem : SimpleSystem<ForceBufferForce_Direction>
{
  struct AddForceJob : IJobParallelFor
  {
    public float2 force;

    public NativeArray<float2> forces;

    public void Execute(int index)
    {
      forces[index] += force;
    }
  }

  protected override void OnUpdateInstance(ForceBufferForce_Direction obj)
  {
    var forceBuffer = obj.GetComponent<ForceBuffer>();
    float2 dir = (Vector2)mathutils.angleToVector(obj.angle) * obj.force;
    var addForceJob = new AddForceJob()
    {
      force = dir,
      forces = forceBuffer.forces
    };
    JobHandle jobHandle = addForceJob.Schedule(forceBuffer.forces.Length, 64, new JobHandle());
    // Completing here makes the added forces visible to the next system that reads the buffer.
    jobHandle.Complete();
  }
}
