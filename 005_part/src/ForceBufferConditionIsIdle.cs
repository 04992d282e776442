/*
 * Flags each member of the force target's character group in the condition array, with 1 when it
 * is idle and 0 otherwise.
 */
using UnityEngine;
using Unity.Collections;

[RequireComponent(typeof(ForceBufferConditionData))]
public class ForceBufferConditionIsIdle : AutoSystemData<ForceBufferConditionIsIdle>
{
  public class Sys : SimpleSystem<ForceBufferConditionIsIdle>
  {
    protected override void OnUpdateInstance(ForceBufferConditionIsIdle obj)
    {
      var fbConditionData = obj.GetComponent<ForceBufferConditionData>();
      var forceTargetObject = obj.gameObject.GetForceTarget();
      var characterGroup = forceTargetObject.GetComponent<CharacterGroup>();
      // Without a CharacterGroup, the flags keep the zeros written at allocation.
      if (!characterGroup) return;

      for (int i = 0; i < characterGroup.groupObjects.Count; i++)
      {
        // Index i lines up with the group order used to fill the force buffer.
        fbConditionData.conditionData[i] = characterGroup.groupObjects[i].stateManager.isIdle ? 1 : 0;
      }
    }
  }
}
