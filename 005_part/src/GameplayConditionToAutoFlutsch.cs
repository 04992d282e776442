/*
 * Mirrors the condition's BoolValue into the autoFlutsch flag of the SqueezeHole on slotObject on
 * each update. The flag is read through BoolValueReferenceUtils, so it may come from a referenced
 * object instead of this one.
 */
using UnityEngine;

public class GameplayConditionToAutoFlutsch : AutoSystemData<GameplayConditionToAutoFlutsch>
{
    public GameObject slotObject;

    public class Sys : SimpleSystem<GameplayConditionToAutoFlutsch>
    {
        protected override void OnUpdateInstance(GameplayConditionToAutoFlutsch obj)
        {
            BoolValue sourceBoolValue = BoolValueReferenceUtils
                .GetBoolValueReferenceObject(obj.gameObject)
                .GetComponent<BoolValue>();
            var target = obj.slotObject.GetComponent<SqueezeHole>();
            target.autoFlutsch = sourceBoolValue.isTrue;
        }
    }
}
