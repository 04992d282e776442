/*
 * Enables or disables the targeted Behaviour to follow the condition, optionally inverted. The
 * flag is read through BoolValueReferenceUtils, so it may come from a referenced object.
 */
using UnityEngine;

public class
    GameplayConditionToComponentEnabledState : AutoSystemData<
        GameplayConditionToComponentEnabledState
    >
{
    public bool invertActivation;
    public Behaviour targetObject;

    public class Sys : SimpleSystem<GameplayConditionToComponentEnabledState>
    {
        protected override void OnUpdateInstance(GameplayConditionToComponentEnabledState obj)
        {
            bool state = BoolValueReferenceUtils
                .GetBoolValueReferenceObject(obj.gameObject)
                .GetComponent<BoolValue>()
                .isTrue;
            if (obj.invertActivation)
            {
                state = !state;
            }

            // The enabled property is written only when it differs, so a Behaviour already in the
            // wanted state is not touched.
            if (obj.targetObject.enabled != state)
            {
                obj.targetObject.enabled = state;
            }
        }
    }
}
