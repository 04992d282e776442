/*
 * On each physics update, a hole checks which character rigidbodies touch its collider. It starts
 * a passive fall for each character that may fall and whose drawn position has nearly caught up
 * with its physics position. A late-update system empties the hole's per-frame lists of characters
 * starting and ending a fall.
 */
using UnityEngine;

public class HoleSystem_LateUpdateReset : SimpleSystem<Hole>
{
    protected override void OnUpdateInstance(Hole obj)
    {
        obj.endFallCharacters.Clear();
        obj.startFallCharacters.Clear();
    }
}

public class HoleSystem_PhysicsUpdate : SimpleSystem<Hole>
{
    /// <summary>
    /// This buffer is shared by every hole and every call. GetContacts fills at most 128 entries,
    /// and only the first returned count of them are valid.
    /// </summary>
    readonly static ContactPoint2D[] contacts = new ContactPoint2D[128];
    protected override void OnUpdateInstance(Hole obj)
    {
        var filter = new ContactFilter2D { useLayerMask = true, layerMask = LayerManagerUtils.GetAllCharacterLayersMask(FirstInstance<LayerManager>.Object) };
        int totalCount;
        {
            int count = obj.physicsCollider.GetContacts(filter, contacts);
            totalCount = count;
        }
        for (int index = 0; index < totalCount; index++)
        {
            var contact = contacts[index];

            if (contact.rigidbody)
            {
                var physicsObject = contact.rigidbody.GetComponent<CharacterPhysicsObject>();

                if (physicsObject)
                    if (physicsObject.owner.GetComponent<Character>() is Character ch && ch && ch.stateManager.fallInHoleEnabled)
                    {
                        // A fall starts only when the visible position lags the physics position
                        // by less than the minimum step distance times the hole's multiplier; for
                        // example, 0.5 × 0.2 gives a 0.1 threshold.
                        if ((ch.visiblePosition - ch.physicsPosition).magnitude < StepSequenceCollectionUtils.GetMinMoveDist(ch.movementSettingsManager.currentMovementSettings.steps) * obj.distanceMultiplier)
                        {
                            if (!(ch.animationFsm.currentState is CharacterStateJumpIntoHole))
                            {
                                // The transform snaps to the physics position before the jump
                                // state is queued, and a character already jumping into a hole is
                                // left alone.
                                ch.gameObject.transform.position = ch.physicsPosition;
                                var state = ch.animationFsm.GetState<CharacterStateJumpIntoHole>();
                                state.jumpMode = JumpMode.FallPassive;
                                state.targetHoleObject = obj.gameObject;
                                ch.animationFsm.nextState = state;
                            }
                        }
                    }
            }
        }
    }
}
