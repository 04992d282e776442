/*
 * Opens the Slot on slotObject while the condition is true and closes it while the condition is
 * false. The flag is read through BoolValueReferenceUtils, so it may come from a referenced object
 * instead of this one.
 */
using UnityEngine;

public class GameplayConditionToOpenSlot : AutoSystemData<GameplayConditionToOpenSlot>
{
    public GameObject slotObject;

    public class Sys : SimpleSystem<GameplayConditionToOpenSlot>
    {
        protected override void OnUpdateInstance(GameplayConditionToOpenSlot obj)
        {
            BoolValue sourceBoolValue = BoolValueReferenceUtils
                .GetBoolValueReferenceObject(obj.gameObject)
                .GetComponent<BoolValue>();
            var slot = obj.slotObject.GetComponent<Slot>();
            slot.isOpen = sourceBoolValue.isTrue;
        }
    }
}
