/*
 * Switches the SwimCharacterDownForce on group between the active and inactive settings, following
 * the condition's BoolValue. It assigns one of the two settings on every update. The flag is read
 * through BoolValueReferenceUtils, so it may come from a referenced object.
 */
using UnityEngine;

public class
    GameplayConditionToVortexDownForce : AutoSystemData<GameplayConditionToVortexDownForce>
{
    public GameObject group;
    public SwimCharacterDownForce.Settings activeSettings;
    public SwimCharacterDownForce.Settings inactiveSettings;

    public class Sys : SimpleSystem<GameplayConditionToVortexDownForce>
    {
        protected override void OnUpdateInstance(GameplayConditionToVortexDownForce obj)
        {
            var sourceBoolValue = BoolValueReferenceUtils
                .GetBoolValueReferenceObject(obj.gameObject)
                .GetComponent<BoolValue>();
            var result = obj.group.GetComponent<SwimCharacterDownForce>();
            result.settings = sourceBoolValue.isTrue ? obj.activeSettings : obj.inactiveSettings;
        }
    }
}
