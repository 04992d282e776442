/*
 * Pointing state for a character, which holds left and right side data and a randomly preferred
 * side. Entering with no previous state converts the look angle to the renderer's output angle and
 * back, picks the side for that angle and plays that side's pointing clip. Entering from another
 * state only makes sure a stand clip is playing. Exit restores a stand clip and clears the side
 * and the transition flag; FinishTransition also clears that flag when it is used as a callback.
 */
using System;
using UnityEngine;

public class CharacterStatePointing : MonoBehaviour, IState {
	internal enum Side {
		None,
		Left,
		Right
	}

	internal Character	character;
	internal ComponentFSM	fsm;
	internal Side 		preferredSide;
	internal Side 		currentSide;
	internal bool 		transitionIsActive;
	internal Action 	finishTransitionDelegate;

	public CharacterPointingSideData	leftSideData;
	public CharacterPointingSideData	rightSideData;
	
	private void Awake() {
		character = GetComponent<Character>();
		fsm = GetComponent<ComponentFSM>();
		finishTransitionDelegate = FinishTransition;
		// A coin flip made once per component between right and left.
		preferredSide = UnityEngine.Random.value > 0.5f ? Side.Right : Side.Left;
	}

	public void OnEnterState() {
		CharacterStateUtils.ResetForStateChange(character);
		CharacterPhysicsRigidbodyStateUtils.SetIsStateKinematic(character.physicsRigidbodyState, false);

		if(fsm.previousState == null) {
			// The target angle goes to the output angle and back, so the stored look angle matches
			// the angle used to choose the side.
			float selectedAngle = SpriteAnimationRenderingUtils.ConvertMovementToOutputLookDirAngleInternal(
				character.animationPlayer,
				CharacterStatePointingUtils.GetTargetAngle(this, character.animationPlayerDirection.lookDirectionAngle)
			);
			character.animationPlayerDirection.lookDirectionAngle = SpriteAnimationRenderingUtils.ConvertOutputToMovementLookDirAngleInternal(character.animationPlayer, selectedAngle);
			
			currentSide = CharacterStatePointingUtils.GetTargetSide(this, selectedAngle);
			CharacterPointingSideData sideData = CharacterPointingStateUtils.GetSideData(this, currentSide);
			SpriteAnimationPlayerUtils.ClearAndPlay(character.animationPlayer, sideData.pointingAnim, null);
		}
		else {
			SpriteAnimation standAnim = FirstInstance<CharacterManager>.Object.resources.standAnims.GetRandomItem();
			// Replaces the clip only when one exists and its base name differs from a stand
			// clip's, so a stand variant that is already running isn't restarted.
			if(character.animationPlayer.currentAnim && (character.animationPlayer.currentAnim.baseName != standAnim.baseName)) {
				SpriteAnimationPlayerUtils.ClearAndPlay(character.animationPlayer, standAnim, null);
			}
		}
	}

	public void OnExitState() {
		SpriteAnimationPlayerUtils.ClearAndPlay(character.animationPlayer, FirstInstance<CharacterManager>.Object.resources.standAnims.GetRandomItem(), null);
		currentSide = Side.None;
		transitionIsActive = false;
	}

	private void FinishTransition() {
		transitionIsActive = false;
	}
}
