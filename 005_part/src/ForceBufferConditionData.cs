/*
 * Holds one integer flag per force buffer element. The init system allocates the array zeroed at
 * the ForceBuffer length, and the cleanup system releases it.
 */
using UnityEngine;
using Unity.Collections;
using UnityEngine.Assertions;

public class ForceBufferConditionData : AutoSystemData<ForceBufferConditionData>
{
  public NativeArray<int> conditionData;
}
public class ForceBufferConditionData_CleanupSystem : SimpleSystem<ForceBufferConditionData>
{
  protected override void OnUpdateInstance(ForceBufferConditionData obj)
  {
    obj.conditionData.Dispose();
  }
}
public class ForceBufferConditionData_InitSystem : SimpleSystem<ForceBufferConditionData>
{
  protected override void OnUpdateInstance(ForceBufferConditionData obj)
  {
    var forceBuffer = obj.GetComponent<ForceBuffer>();
    // Requires the ForceBuffer positions to be allocated already for this frame.
    obj.conditionData = new NativeArray<int>(forceBuffer.positions.Length, Allocator.TempJob, NativeArrayOptions.ClearMemory);
  }
}
