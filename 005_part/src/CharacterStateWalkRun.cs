/*
 * Holds the per-character walk/run step state that CharacterStateWalkRunUtils reads and advances.
 * This covers the active sequence, step count, current foot, previous/current/next step indices
 * and stopping distances. The pool reset zeroes all of these fields. On entry, physics becomes
 * dynamic with no drag. First activation refreshes the visual target and forces a restart: the
 * current clip plays, velocity is set along the look direction at the collection's top speed, the
 * physics body goes to the visible position, and the clip starts on a random frame.
 */
using System;
using UnityEngine;

public class CharacterStateWalkRun : MonoBehaviour, IPoolReturnHandler, IState {

	internal StepSequence	activeSequence;
	internal int			stepCount;
	internal StepSide		currentStepSide;
	internal int			currentStepStateId;
	internal int			nextStepStateId;
	/// <summary>
	/// When true, the next entry keeps its step data and restarts animation and physics; when
	/// false, entry discards step progress.
	/// </summary>
	internal bool			requiresReset;
	internal int			previousStepStateId;
	
	internal float			minDistUntilStopForSpeedup;
	internal float			minDistUntilStopForSameSpeed;
	internal float			minDistUntilStopForSlowdown;

	private Character		character;
	private ComponentFSM	fsm;

	private void Awake() {
		character = GetComponent<Character>();
		fsm = GetComponent<ComponentFSM>();
	}
	
	public void ResetForPooling() {
		activeSequence 			= null;
		stepCount 				= 0;
		currentStepSide 		= StepSide.None;
		currentStepStateId 		= 0;
		nextStepStateId 		= 0;
		requiresReset			= false;
		previousStepStateId		= 0;
		minDistUntilStopForSpeedup 		= 0f;
		minDistUntilStopForSameSpeed 	= 0f;
		minDistUntilStopForSlowdown		= 0f;
	}
	
	public void OnEnterState() {
		CharacterStateUtils.ResetForStateChange(character);
		CharacterPhysicsRigidbodyStateUtils.SetIsStateKinematic(character.physicsRigidbodyState, false);
		CharacterPhysicsRigidbodyStateUtils.SetDrag(character.physicsRigidbodyState, 0f);

		if(fsm.previousState == null) {
			CharacterVisualTargetStateUtils.UpdateVisualTargetState(character);
			requiresReset = true;
		}
		
		// Without a pending restart, step progress is cleared so walking resumes from index 0, and
		// the clip already playing is left alone.
		if(!requiresReset) {
			currentStepSide			= StepSide.None;
			stepCount 				= 0;
			previousStepStateId		= 0;
			currentStepStateId 		= 0;
			nextStepStateId 		= 0;
			activeSequence 			= null;
		}

		CharacterStateWalkRunUtils.UpdateMovementMode(character.movementSettingsManager.currentMovementSettings, character.animationPlayerMovement);
		character.physicsRigidbodyState.maxSpeed = CharacterStateWalkRunUtils.GetMaxSpeed(this, character.movementSettingsManager.currentMovementSettings);

		if(requiresReset) {
			requiresReset = false;
			CharacterStateWalkRunUtils.PlayCurrentAnim(this, character.animationPlayer);
			character.physicsRigidbodyState.maxSpeed = CharacterStateWalkRunUtils.GetMaxSpeed(this, character.movementSettingsManager.currentMovementSettings);
			
			Vector2 dir = character.animationPlayerDirection.lookDirVector * StepSequenceCollectionUtils.GetPossibleMaxSpeed(character.movementSettingsManager.currentMovementSettings.steps);
			CharacterPhysicsRigidbodyStateUtils.ResetPhysicsVelocity(character.physicsRigidbodyState, dir);
			CharacterPhysicsRigidbodyStateUtils.SetPhysicsPosition(character.physicsRigidbodyState, character.visiblePosition);

			if(character.movementSettingsManager.currentMovementSettings.followMode == CharacterFollowMode.SyncWithPhysics) {
				character.visiblePosition = character.physicsPosition;
			}

			SpriteAnimationPlayer animationPlayer = character.animationPlayer;
			if(animationPlayer.currentAnim) {
				// A random start frame from 0 to frames.Count - 1, set without audio or events,
				// stops characters that enter at the same moment from stepping in unison.
				SpriteAnimationPlayerUtils.SetFrameIdInternalWithoutAudioAndEvents(animationPlayer, UnityEngine.Random.Range(0, animationPlayer.currentAnim.frames.Count));
			}
		}
		
		// Friction is set last, from the movement settings that are current at entry.
		float friction = CharacterStateWalkRunUtils.GetFriction(character.movementSettingsManager.currentMovementSettings);
        CharacterPhysicsRigidbodyStateUtils.SetMaxFrictionForce(character.physicsRigidbodyState, friction);
	}

	public void OnExitState() {
	}
}
