/*
 * Writes the condition, optionally inverted, into the isFixed flag of the PhysicsBody1D on
 * targetObject on each update. The flag is read through BoolValueReferenceUtils, so it may come
 * from a referenced object.
 */
using UnityEngine;

public class
    GameplayConditionToPhysicsBody1DFixed : AutoSystemData<
        GameplayConditionToPhysicsBody1DFixed
    >
{
    public bool invertActivation;
    public GameObject targetObject;

    public class Sys : SimpleSystem<GameplayConditionToPhysicsBody1DFixed>
    {
        protected override void OnUpdateInstance(GameplayConditionToPhysicsBody1DFixed obj)
        {
            var isFixed = BoolValueReferenceUtils
                .GetBoolValueReferenceObject(obj.gameObject)
                .GetComponent<BoolValue>()
                .isTrue;

            if (obj.invertActivation)
            {
                isFixed = !isFixed;
            }

            obj.targetObject.GetComponent<PhysicsBody1D>().isFixed = isFixed;
        }
    }
}
