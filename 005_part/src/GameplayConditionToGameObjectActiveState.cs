/*
 * Activates or deactivates targetObject to follow the condition, optionally inverted. The flag is
 * read through BoolValueReferenceUtils, so it may come from a referenced object.
 */
using UnityEngine;

public class
    GameplayConditionToGameObjectActiveState : AutoSystemData<GameplayConditionToGameObjectActiveState>
{
    public bool invertActivation;
    public GameObject targetObject;

    public class Sys : SimpleSystem<GameplayConditionToGameObjectActiveState>
    {
        protected override void OnUpdateInstance(GameplayConditionToGameObjectActiveState obj)
        {
            bool state = BoolValueReferenceUtils
                .GetBoolValueReferenceObject(obj.gameObject)
                .GetComponent<BoolValue>()
                .isTrue;
            if (obj.invertActivation)
            {
                state = !state;
            }

            // SetActive is called only when activeSelf differs from the wanted state, so an
            // unchanged object is not touched.
            if (obj.targetObject.activeSelf != state)
            {
                obj.targetObject.SetActive(state);
            }
        }
    }
}
