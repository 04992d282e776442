/*
 * Extension helpers on Character that the states share: pinning physics to the visible position,
 * forcing an immediate state switch, and restarting walk-run at the end of the fastest step
 * sequence. They also restore the player and physics defaults that each state shown here applies
 * first in OnEnterState.
 */
#pragma warning disable 1591

using UnityEngine;

internal static class CharacterStateUtils
{
    public static void MovePhysicsObjectToAnimObject(this Character character)
    {
        character.physicsRigidbodyState.SetPhysicsPosition(character.visiblePosition);
        character.physicsRigidbodyState.SetPhysicsVelocity(Vector2.zero);
    }

    public static void ResetWithState<T>(this Character character) where T : MonoBehaviour, IState
    {
        // Clearing nextState and applying it first drops any queued state; the second
        // ChangeStateNow then enters T within this call.
        character.animationFsm.nextState = null;
        ComponentFSM.ChangeStateNow(character.animationFsm);
        character.animationFsm.SetStateByType<T>();
        ComponentFSM.ChangeStateNow(character.animationFsm);
    }

    public static void ResetToRunStep(this Character character)
    {
        var walkRunState = character.animationFsm.GetState<CharacterStateWalkRun>();
        walkRunState.activeSequence = character.movementSettingsManager.currentMovementSettings.steps.GetFastestSequence();
        walkRunState.requiresReset = true;
        // Step ids start at the last entry, so a 4-step sequence starts at id 3. An empty sequence
        // gives -1, which the finish system treats as done and answers by returning to idle.
        walkRunState.currentStepStateId = walkRunState.activeSequence.stepData.Count - 1;
        walkRunState.nextStepStateId = walkRunState.currentStepStateId;
        walkRunState.previousStepStateId = walkRunState.currentStepStateId;
        walkRunState.stepCount = 0;
        character.animationFsm.SetStateByType<CharacterStateWalkRun>();
    }

    public static void ResetForStateChange(this Character character)
    {
        // Animation Player
        character.animationPlayer.endMode = SpriteAnimationPlayer.EndMode.Loop;
        // States override these defaults after this call, as CharacterStateFallToGround does with
        // Hold.
        character.animationPlayer.queueEndMode = SpriteAnimationPlayer.QueueEndMode.ReplayLast;
        character.animationPlayerMovement.movementMode = SpriteAnimationMovementMode.TransformExtra;
        character.animationPlayerMovement.offsetMultiplier = 1;
        character.animationPlayer.isPlaying = true;
        // Physics
        character.physicsRigidbodyState.SetMaxFrictionForce(CharacterPhysicsRigidbodyState.defaultMaxFrictionForce);
        character.physicsRigidbodyState.SetDrag(CharacterPhysicsRigidbodyState.defaultDrag);
        character.physicsRigidbodyState.SetCurrentMaxSpeed(11.71875f);
        // Idle state
        character.stateManager.isIdle = false;
    }
}
