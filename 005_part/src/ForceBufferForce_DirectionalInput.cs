/*
 * For each 2D input point, pushes force buffer elements vertically away from it. The push strength
 * depends on how far each element lies from the input horizontally and vertically within two
 * ranges.
 */
using UnityEngine;
using Unity.Collections;
using Unity.Mathematics;
using Unity.Jobs;

public class ForceBufferForce_DirectionalInput : AutoSystemData<ForceBufferForce_DirectionalInput>
{
  public FloatRange xRange = new FloatRange(0, 10);
  public FloatRange yRange = new FloatRange(5, 20);
  public float maxForce = 100;

  public class Sys : SimpleSystem<ForceBufferForce_DirectionalInput>
  {
    private struct Job : IJobParallelFor
    {
      public float2 inputPos;
      public FloatRange xRange;
      public FloatRange yRange;
      public float maxForce;

      [Unity.Collections.ReadOnly]
      public NativeArray<float2> positions;

      public NativeArray<float2> forces;

      public void Execute(int index)
      {

        var offset = positions[index] - inputPos;
        float absx = math.abs(offset.x);
        float absy = math.abs(offset.y);
        float percentX = xRange.GetNormalizedInRange(absx);
        float percentY = yRange.GetNormalizedInRange(absy);

        float2 inputForce = float2.zero;
        // Only the y component is set, and both normalized distances multiply maxForce, so values
        // of 0.5 and 0.5 with maxForce 100 give 25.
        inputForce.y = percentX * percentY * maxForce;
        // The sign of the vertical offset points the push away from the input, and an element
        // level with the input gets no push.
        inputForce.y *= math.sign(offset.y);

        forces[index] += inputForce;
      }
    }

    protected override void OnUpdateInstance(ForceBufferForce_DirectionalInput obj)
    {
      var inputs = obj.GetComponent<InputList2D>();
      var forceBuffer = obj.GetComponent<ForceBuffer>();

      for (int i = 0; i < inputs.inputData.Count; i++)
      {
        var job = new Job()
        {
          inputPos = inputs.inputData[i].position,
          xRange = obj.xRange,
          yRange = obj.yRange,
          maxForce = obj.maxForce,

          positions = forceBuffer.positions,
          forces = forceBuffer.forces
        };
        JobHandle jobHandle = job.Schedule(forceBuffer.positions.Length, 32, new JobHandle());
        // Each input's job completes before the next one is scheduled, so all inputs add into the
        // same forces array in turn.
        jobHandle.Complete();
      }
    }
  }
}
