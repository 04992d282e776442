/*
 * Runs for each CharacterStateManager but acts only when the animation player reports a finished
 * animation, then works by current state. Idle pauses the player once the queue is empty. Walk-run
 * recomputes speed and look direction, advances the step sequence, and either plays the next step
 * or returns to idle. The fall, lie, punch and sit states re-pin physics to the visible position
 * and finish their intent when a matching animation ends.
 */
using UnityEngine;

public class CharacterSystem_FinishAnimations_FrameTick : SimpleSystem<CharacterStateManager>
{
    protected override void OnUpdateInstance(CharacterStateManager obj)
    {
        if (!obj.character.animationPlayer.finishedAnimation)
            return;

        var c = obj.character;

        switch (obj.character.animationFsm.currentState)
        {
            case CharacterStateIdle _:
                c.stateManager.isIdle = c.animationPlayer.animQueue.Count == 0;
                c.animationPlayer.isPlaying = !c.stateManager.isIdle;
                break;
            case CharacterStateWalkRun walkRunState:
            {
                // Update
                var movementSettings = c.movementSettingsManager.currentMovementSettings;
                var visualTargetState = c.currentVisualTargetState;
                // The speed limit is applied to the velocity before the step changes, then set
                // again at the end for the step just chosen.
                c.physicsRigidbodyState.maxSpeed = walkRunState.GetMaxSpeed(movementSettings);
                c.physicsRigidbodyState.physicsObject.physicsRigidbody.velocity = CharacterMathUtils.ClampMagnitude(c.physicsRigidbodyState.physicsObject.physicsRigidbody.velocity, c.physicsRigidbodyState.maxSpeed);
                c.UpdateVisualTargetState();
                // The look target is extrapolated: vectorToTarget (2, 0) plus targetVelocity (0,
                // 1) times 0.5 seconds gives (2, 0.5).
                var targetDir = visualTargetState.vectorToTarget + visualTargetState.targetVelocity * movementSettings.lookDirExtrapolationTime;
                // A squared magnitude of 0.0001 is a length of 0.01; any shorter vector leaves the
                // look direction unchanged.
                if (targetDir.sqrMagnitude > 0.0001f)
                    c.animationPlayerDirection.lookDirVector = targetDir;
                walkRunState.UpdateActiveSequence(movementSettings, visualTargetState);
                walkRunState.UpdateActiveStep(movementSettings, visualTargetState, c.animationPlayerDirection);
                c.physicsRigidbodyState.maxSpeed = walkRunState.GetMaxSpeed(movementSettings);
                // Animation
                walkRunState.PlayCurrentAnim(c.animationPlayer);
                // Walk-run ends when the sequence is gone, or when the current step is at or below
                // 0 with no next step. The ids and the sequence are reset before idle is queued.
                if ((walkRunState.currentStepStateId <= 0 && walkRunState.nextStepStateId < 0)
                    || walkRunState.activeSequence == null)
                {
                    // Return to idle, set next state
                    walkRunState.currentStepStateId = 0;
                    walkRunState.nextStepStateId = 0;
                    walkRunState.activeSequence = null;
                    obj.character.animationFsm.nextState = obj.character.animationFsm.GetState<CharacterStateIdle>();
                }

                break;
            }
            case CharacterStateFallFromSky _:
                c.MovePhysicsObjectToAnimObject();
                break;
            case CharacterStateFallToGround _:
                c.MovePhysicsObjectToAnimObject();
                break;
            case CharacterStateLie _:
                c.MovePhysicsObjectToAnimObject();
                // The finished base name is compared with that of an item drawn from the resource
                // list, and on a match only the intent of that action type is finished.
                if (obj.character.animationPlayer.finishedAnimation.baseName == FirstInstance<CharacterManager>.Object.resources.lieAnims.GetRandomItem().baseName)
                {
                    c.intentReceiver.FinishCurrentIntentFiltered<CharacterIntent<LieAction>>();
                }

                break;
            case CharacterStatePunching _:
                c.MovePhysicsObjectToAnimObject();
                if (obj.character.animationPlayer.finishedAnimation.baseName == FirstInstance<CharacterManager>.Object.resources.hitToStandAnims.GetRandomItem().baseName)
                {
                    c.intentReceiver.FinishCurrentIntentFiltered<CharacterIntent<PunchAction>>();
                    // Punch also queues idle, while lie and sit stay in their states after
                    // finishing the intent.
                    obj.character.animationFsm.nextState = obj.character.animationFsm.GetState<CharacterStateIdle>();
                }

                break;
            case CharacterStateSitting _:
                c.MovePhysicsObjectToAnimObject();
                if (obj.character.animationPlayer.finishedAnimation.baseName == FirstInstance<CharacterManager>.Object.resources.sitAnims.GetRandomItem().baseName)
                {
                    c.intentReceiver.FinishCurrentIntentFiltered<CharacterIntent<SitAction>>();
                }

                break;
        }
    }
}
