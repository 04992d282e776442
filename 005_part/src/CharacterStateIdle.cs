/*
 * Entering makes the physics body dynamic and plays a random stand animation, unless the queue
 * already ends in one with the same base name. It flags idle when nothing is queued and sets
 * friction from the movement settings. Leaving replaces any non-stand current animation with a
 * stand animation.
 */
using UnityEngine;

public class CharacterStateIdle : MonoBehaviour, IState
{
    Character character;

    void Awake()
    {
        character = GetComponent<Character>();
    }

    public void OnEnterState()
    {
        character.ResetForStateChange();

        character.physicsRigidbodyState.SetIsStateKinematic(false);
        var anim = FirstInstance<CharacterManager>.Object.resources.standAnims.GetRandomItem();
        if (character.animationPlayer.GetQueueEndAnimBaseName() != anim.baseName)
        {
            character.animationPlayer.ClearAndPlay(anim, null);
        }
        character.stateManager.isIdle = character.animationPlayer.animQueue.Count == 0;
        float maxFriction = character.movementSettingsManager.currentMovementSettings.useFriction ? CharacterPhysicsRigidbodyState.defaultMaxFrictionForce : 0;
        character.physicsRigidbodyState.SetMaxFrictionForce(maxFriction);
    }

    public void OnExitState()
    {
        var charM = FirstInstance<CharacterManager>.Object;
        // charM is checked because the manager can be missing or destroyed; only the first stand
        // animation's base name counts as standing here.
        if (charM && character.animationPlayer.currentAnim && character.animationPlayer.currentAnim.baseName != charM.resources.standAnims[0].baseName)
        {
            character.animationPlayer.ClearAndPlay(charM.resources.standAnims.GetRandomItem(), null);
        }
    }
}
