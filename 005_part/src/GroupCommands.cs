/*
 * Command components that, whenever their system updates them, push one setting onto every
 * character of the CharacterGroup on targetGroupObject. The settings are whether the character may
 * fall into holes, its 2D rigidbody constraints, controlled-kinematic mode, or its radius. Each
 * system looks the group up again on every update and overwrites the value on all members, so
 * characters added to the group later also receive it. GroupFilter only stores a group object
 * reference.
 */
using UnityEngine;

public class FallInHoleEnabled : AutoSystemData<FallInHoleEnabled>
{
    public GameObject targetGroupObject;
    public bool fallEnabled = true;

    public class Sys : SimpleSystem<FallInHoleEnabled>
    {
        protected override void OnUpdateInstance(FallInHoleEnabled obj)
        {
            var targetGroup = obj.targetGroupObject.GetComponent<CharacterGroup>();

            for (int index = 0; index < targetGroup.groupObjects.Count; index++)
            {
                // This is the flag HoleSystem_PhysicsUpdate checks before letting a character fall
                // into a hole.
                targetGroup.groupObjects[index].stateManager.fallInHoleEnabled = obj.fallEnabled;
            }
        }
    }
}

public class SetConstraints : AutoSystemData<SetConstraints>
{
    public GameObject targetGroupObject;
    public RigidbodyConstraints2D constraints;

    public class Sys : SimpleSystem<SetConstraints>
    {
        protected override void OnUpdateInstance(SetConstraints obj)
        {
            var targetGroup = obj.targetGroupObject.GetComponent<CharacterGroup>();

            for (int index = 0; index < targetGroup.groupObjects.Count; index++)
            {
                // The whole constraints mask is replaced, so any freeze flag not set in
                // constraints is cleared on the rigidbody.
                targetGroup.groupObjects[index].physicsRigidbodyState.physicsObject.physicsRigidbody.constraints = obj.constraints;
            }
        }
    }
}

public class SetKinematic : AutoSystemData<SetKinematic>
{
    public GameObject targetGroupObject;
    public bool kinematic;

    public class Sys : SimpleSystem<SetKinematic>
    {
        protected override void OnUpdateInstance(SetKinematic obj)
        {
            var targetGroup = obj.targetGroupObject.GetComponent<CharacterGroup>();

            for (int characterIndex = 0; characterIndex < targetGroup.groupObjects.Count; characterIndex++)
            {
                var ch = targetGroup.groupObjects[characterIndex];
                // The character's physics state, not its rigidbody, is handed to the utility that
                // switches controlled-kinematic mode.
                CharacterPhysicsRigidbodyStateUtils.SetIsControlledKinematic(ch.physicsRigidbodyState, obj.kinematic);
            }
        }
    }
}

public class SetRadius : AutoSystemData<SetRadius>
{
    public GameObject targetGroupObject;
    public float radius;

    public class Sys : SimpleSystem<SetRadius>
    {
        protected override void OnUpdateInstance(SetRadius obj)
        {
            var targetGroup = obj.targetGroupObject.GetComponent<CharacterGroup>();
            for (int characterIndex = 0; characterIndex < targetGroup.groupObjects.Count; characterIndex++)
            {
                var ch = targetGroup.groupObjects[characterIndex];
                // The physics state and the radius component both go to the utility, and every
                // member receives the same radius.
                CharacterPhysicsRigidbodyStateUtils.SetRadius(ch.physicsRigidbodyState, ch.radiusComponent, obj.radius);
            }
        }
    }
}

public class GroupFilter : AutoSystemData<GroupFilter>
{
    public GameObject groupObject;
}
