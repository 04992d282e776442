/*
 * Drives a character's pointing each update. It chooses which arm (left, right or none) should
 * point, turns the look angle toward the wanted angle, and queues the animations for switching
 * arms. GetTargetAngle supplies the wanted angle, and GetTargetSide picks an arm when none is up.
 * While transitionIsActive is set, no new side is chosen and only the angle keeps moving. The flag
 * is set here when a transition is queued, and finishTransitionDelegate rides on the last queued
 * clip. With no arm wanted and none in use, the state machine moves to idle.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
internal static class CharacterStatePointingUtils {
    /// <summary>
    /// This is the largest gap, in degrees, between target and look angle that a raised arm will
    /// follow; past it the arm is lowered.
    /// </summary>
    private static float maxDeltaAngle = 60;
    /// <summary>
    /// This is the turn-rate limit for the look angle; at 60 frames per second one frame turns at
    /// most 4.5 degrees.
    /// </summary>
    internal static float maxAnglePerSecond = 270;

    internal static void SetTargetSideIfNeeded(this CharacterStatePointing characterStatePointing) {
      CharacterPointingSideData currentSideData = characterStatePointing.GetSideData(characterStatePointing.currentSide);

      // Both angles are converted into the animation player's output space, so they can be
      // compared with each other and with the side data limits.
      var lookDirectionAngleRaw = characterStatePointing.character.animationPlayer.ConvertMovementToOutputLookDirAngleInternal(
        characterStatePointing.character.animationPlayerDirection.lookDirectionAngle);
      var targetAngleRaw = characterStatePointing.character.animationPlayer.ConvertMovementToOutputLookDirAngleInternal(
        GetTargetAngle(characterStatePointing, characterStatePointing.character.animationPlayerDirection.lookDirectionAngle));
      var targetSide = characterStatePointing.currentSide;

      if (!characterStatePointing.transitionIsActive) {
        // Stepping outranks pointing: the arm is lowered whenever a step is required, even if a
        // point mode is set.
        if (characterStatePointing.character.pointingState.pointAtMode == CharacterPointAtMode.None ||
          CharacterTargetUtils.RequireStep(characterStatePointing.character)) {
          // Stop pointing if directed to stop or if we need to step
          targetSide = CharacterStatePointing.Side.None;
        } else if (characterStatePointing.currentSide == CharacterStatePointing.Side.None) {
          targetSide = GetTargetSide(characterStatePointing, targetAngleRaw);
        } else {
          // For example, a target at 100 and a look at 30 degrees differ by 70, which is above 60,
          // so the arm drops; a later call starting from no arm picks a side anew.
          if (Mathf.Abs(Mathf.DeltaAngle(targetAngleRaw, lookDirectionAngleRaw)) > maxDeltaAngle) {
            targetSide = CharacterStatePointing.Side.None;
          } else if (currentSideData.ReachedMin(targetAngleRaw) || currentSideData.ReachedMax(targetAngleRaw)) {
            targetSide = characterStatePointing.currentSide == CharacterStatePointing.Side.Left ?
              CharacterStatePointing.Side.Right : CharacterStatePointing.Side.Left;
            targetAngleRaw = currentSideData.ClampAngle(targetAngleRaw);
          }
        }
      }

      if (!characterStatePointing.transitionIsActive && characterStatePointing.currentSide == CharacterStatePointing.Side.None &&
        targetSide == CharacterStatePointing.Side.None) {
        characterStatePointing.fsm.nextState = characterStatePointing.fsm.GetState<CharacterStateIdle>();
        return;
      }

      // Starting from no arm, the look angle jumps straight to the target. Otherwise it turns by
      // at most maxAnglePerSecond times the frame time.
      if (characterStatePointing.currentSide == CharacterStatePointing.Side.None && !characterStatePointing.transitionIsActive) {
        // if it's transitioning to point we should just set it
        lookDirectionAngleRaw = targetAngleRaw;
      } else {
        lookDirectionAngleRaw = Mathf.MoveTowardsAngle(lookDirectionAngleRaw, targetAngleRaw, Time.deltaTime * maxAnglePerSecond);
      }

      characterStatePointing.character.animationPlayerDirection.lookDirectionAngle = characterStatePointing.character.animationPlayer.
        ConvertOutputToMovementLookDirAngleInternal(lookDirectionAngleRaw);

      // The debug line follows the target angle, not the eased look angle, and is drawn 5 units
      // out from the visible position.
      var lookAngle = targetAngleRaw * Mathf.Deg2Rad;
      Vector2 lookDir = new Vector2(Mathf.Cos(lookAngle), Mathf.Sin(lookAngle));

      if (characterStatePointing.character.debug) {
        DebugExtension.DebugLine(characterStatePointing.character.visiblePosition,
          characterStatePointing.character.visiblePosition + lookDir * 5, Color.blue, 0);
      }

      if (!characterStatePointing.transitionIsActive) {
        // currentSide is updated as soon as the transition is queued, before the queued clips have
        // played.
        if (targetSide != characterStatePointing.currentSide) {
          var newSideData = characterStatePointing.GetSideData(targetSide);
          characterStatePointing.transitionIsActive = true;
          if (targetSide == CharacterStatePointing.Side.None) {
            // Lowering the arm plays this side's pointing-to-stand clip, then a random standing
            // clip from the CharacterManager resources.
            characterStatePointing.character.animationPlayer.AddToQueue(currentSideData.pointingToStandAnim);
            characterStatePointing.character.animationPlayer.AddToQueue(FirstInstance<CharacterManager>.Object.resources.standAnims.GetRandomItem(), 
              characterStatePointing.finishTransitionDelegate);
          } else {
            if (characterStatePointing.currentSide == CharacterStatePointing.Side.None) {
              characterStatePointing.character.animationPlayer.AddToQueue(newSideData.standToPointingAnim);
            } else if (currentSideData.ReachedMax(targetAngleRaw)) {
              characterStatePointing.character.animationPlayer.AddToQueue(currentSideData.maxExitAnim, () => {
                characterStatePointing.character.animationPlayerDirection.lookDirectionAngle = 
                  characterStatePointing.character.animationPlayer.ConvertOutputToMovementLookDirAngleInternal(currentSideData.maxExitAngle);
              });
            } else if (currentSideData.ReachedMin(targetAngleRaw)) {
              characterStatePointing.character.animationPlayer.AddToQueue(currentSideData.minExitAnim, () => {
                characterStatePointing.character.animationPlayerDirection.lookDirectionAngle = 
                  characterStatePointing.character.animationPlayer.ConvertOutputToMovementLookDirAngleInternal(currentSideData.minExitAngle);
              });
            }
            characterStatePointing.character.animationPlayer.AddToQueue(newSideData.pointingAnim, 
              characterStatePointing.finishTransitionDelegate);
          }
          
          characterStatePointing.currentSide = targetSide;
        } else {
          // With the side unchanged, the boil clip replaces the normal pointing clip only while
          // the character talks and the look angle is within 0.1 degree of the boil angle. The
          // clip restarts only if it differs from the one playing.
          var pointAnim = currentSideData.pointingAnim;
          var lookAngleDifference = Mathf.Abs(Mathf.DeltaAngle(
            characterStatePointing.character.animationPlayerDirection.lookDirectionAngle, currentSideData.pointingBoilAngle));

          if (characterStatePointing.character.talkingObject.isTalking && lookAngleDifference < 0.1f) {
            pointAnim = currentSideData.pointingBoilAnim;
          }

          if (characterStatePointing.character.animationPlayer.currentAnim != pointAnim) {
            characterStatePointing.character.animationPlayer.ClearAndPlay(pointAnim);
          }
        }
      }
    }

    /// <summary>
    /// Aims at the target object's position plus its offset, or along the set direction, adding the
    /// randomization angle in both cases. With any other mode, defaultAngle is returned unchanged.
    /// </summary>
    public static float GetTargetAngle(CharacterStatePointing characterStatePointing, float defaultAngle) {
      if (characterStatePointing.character.pointingState.pointAtMode == CharacterPointAtMode.Target) {
        return AnimationMathUtil.GetLookDirAngle(characterStatePointing.character.visiblePosition,
            (Vector2)characterStatePointing.character.pointingState.pointAtTarget.transform.position + 
            characterStatePointing.character.pointingState.pointAtTargetOffset)
          + characterStatePointing.character.pointingState.pointAngleRandomization;
      } else if (characterStatePointing.character.pointingState.pointAtMode == CharacterPointAtMode.Direction) {
        return AnimationMathUtil.GetLookDirAngle(characterStatePointing.character.pointingState.pointAtDirection)
          + characterStatePointing.character.pointingState.pointAngleRandomization;
      } else {
        return defaultAngle;
      }
    }

    /// <summary>
    /// Picks the arm whose side data accepts the angle, using preferredSide when both do. When
    /// neither does, it throws a UnityException that includes the angle.
    /// </summary>
    public static CharacterStatePointing.Side GetTargetSide(CharacterStatePointing characterStatePointing, float angle) {
      var dataValidLeft = characterStatePointing.leftSideData.IsValid(angle);
      var dataValidRight = characterStatePointing.rightSideData.IsValid(angle);

      if (dataValidLeft && dataValidRight) {
        return characterStatePointing.preferredSide;
      } else if (dataValidLeft) {
        return CharacterStatePointing.Side.Left;
      } else if (dataValidRight) {
        return CharacterStatePointing.Side.Right;
      } else {
        throw new UnityException("Can't find valid pointing arm" + angle);
      }
    }
}
