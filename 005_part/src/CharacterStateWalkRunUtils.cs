/*
 * Step-based locomotion logic for CharacterStateWalkRun. UpdateActiveSequence picks a step
 * sequence. UpdateActiveStep switches the foot, shifts the step indices and asks GetNextStep for
 * the following index. PlayCurrentAnim plays the clip for the current step, its speed change and
 * its foot. Index 0 acts as standing, and a sequence is reselected only when none is active or the
 * next index is back at 0.
 */
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

internal static class CharacterStateWalkRunUtils {
    /// <summary>
    /// Plays the left or right clip of the pair for the current index and its pending change. A
    /// side other than Left, including None, takes the right clip. Example: current 2, next 3 and
    /// right foot play speedupStep.rightStepAnimations. Without a sequence, an element or a pair, a
    /// random stand clip plays instead.
    /// </summary>
    public static void PlayCurrentAnim(this CharacterStateWalkRun movementStateData, SpriteAnimationPlayer animationPlayer) {
      SpriteAnimation currentAnim = null;

      if (movementStateData.activeSequence != null) {
        StepSequenceElementData step = movementStateData.activeSequence.GetCached(movementStateData.currentStepStateId);
        if (step != null) {
          var id = movementStateData.nextStepStateId - movementStateData.currentStepStateId;
          var pair = GetStepPair(step, id);
          if (pair != null) {
            currentAnim = movementStateData.currentStepSide == StepSide.Left
              ? pair.leftStepAnimations
              : pair.rightStepAnimations;
          }
        }
      }

      if (currentAnim == null) {
        currentAnim = FirstInstance<CharacterManager>.Object.resources.standAnims.GetRandomItem();
      }

      animationPlayer.ClearAndPlay(currentAnim);
    }

    internal static StepPair GetStepPair(StepSequenceElementData step, int stepChange) {
      StepPair pair = null;
      if (stepChange > 0) {
        // Moving faster
        pair = step.speedupStep;
      } else if (stepChange < 0) {
        // Moving slower
        pair = step.slowdownStep;
      } else {
        // Keep speed
        pair = step.keepSpeedStep;
      }
      return pair;
    }

    /// <summary>
    /// Returns the next step index for a target distance and/or speed. It first stores the current
    /// element's stopping distances. A continued rise or fall goes on while distance allows.
    /// Otherwise it accelerates, keeps speed, or steps down until an index fits. A result of 0 or
    /// -1 means a stop.
    /// </summary>
    public static int GetNextStep(CharacterStateWalkRun movementStateData, bool useTargetDistance, float targetDistance, 
      bool useTargetSpeed, float targetSpeed, float minMoveDistance) {
      var previousStepStateId = movementStateData.previousStepStateId;
      var currentStepStateId = movementStateData.currentStepStateId;
      var stepSequence = movementStateData.activeSequence;

      if (stepSequence == null) return currentStepStateId;

      var curStepState = stepSequence.GetCached(currentStepStateId);

      // Past index 0, the stopping distances are shortened by minMoveDistance; for example, a
      // speedup distance of 3.0 with minMoveDistance 0.55 becomes 2.45.
      var compDist = currentStepStateId > 0 ? minMoveDistance : 0;
      movementStateData.minDistUntilStopForSpeedup = curStepState.minDistanceUntilStopForSpeedup - compDist;
      movementStateData.minDistUntilStopForSameSpeed = curStepState.minDistanceUntilStopForSameSpeed - compDist;
      movementStateData.minDistUntilStopForSlowdown = curStepState.minDistanceUntilStopForSlowdown - compDist;

      // Decide what step to use next
      var minSpeedInState = stepSequence.GetMinSpeedInState(currentStepStateId);
      var maxSpeedInState = stepSequence.GetMaxSpeedInState(currentStepStateId);

      // A rise or fall continues only into an element flagged keepAcceleration.
      var wasSpeedingUp = currentStepStateId > previousStepStateId && curStepState.keepAcceleration;
      var wasSlowingDown = currentStepStateId < previousStepStateId && curStepState.keepAcceleration;

      // Changing speeds always takes precedence
      if (useTargetDistance && wasSpeedingUp) {
        if (targetDistance > movementStateData.minDistUntilStopForSpeedup) {
          // Should speed up        
          return currentStepStateId + 1; // Accelerate
        }
      } else if (useTargetDistance && wasSlowingDown) {
        if (targetDistance > movementStateData.minDistUntilStopForSlowdown) {
          return currentStepStateId - 1; // Slow down
        }
      } else {
        // ok, from here we don't need to check if we slow down or speed up, instead
        // simply select the desired new speed based on settings and distance/speed limits
        if (currentStepStateId < stepSequence.stepData.Count - 1 && curStepState.speedupStep != null) {
          bool canSpeedUpTargetSpeed = useTargetSpeed && targetSpeed >= maxSpeedInState;
          bool canSpeedUpTargetDistance = useTargetDistance && targetDistance > movementStateData.minDistUntilStopForSpeedup;
          if (canSpeedUpTargetSpeed || canSpeedUpTargetDistance) {
            // Acceleration mode, use next state
            return currentStepStateId + 1; // Accelerate
          }
        }
        if (curStepState.keepSpeedStep != null) {
          // The lower midpoint is compared strictly: with targets 2 and 4, index 2's threshold is
          // 3, so a speed of exactly 3 does not keep.
          bool canKeepSpeedTargetSpeed = useTargetSpeed && targetSpeed > minSpeedInState;
          bool canKeepSpeedTargetDistance = useTargetDistance && targetDistance > movementStateData.minDistUntilStopForSameSpeed;
          if (canKeepSpeedTargetSpeed || canKeepSpeedTargetDistance) {
            // Keep mode, stay on same step
            return currentStepStateId; // Keep speed
          }
        }
      }

      // Otherwise slow down
      bool canSlowDownTargetDistance;
      do {
        // Stop mode, go to a lower state, decreasing in speed until you stop if
        // we passed under the "min speed" for a certain step and the target is far away
        if (currentStepStateId <= 1) {
          return currentStepStateId - 1; // Stop
        }

        --currentStepStateId;

        // Every pass uses the slowdown distance stored for the starting index, and this test runs
        // even when useTargetDistance is false.
        canSlowDownTargetDistance = targetDistance > movementStateData.minDistUntilStopForSlowdown;
        var minSpeedInStateK = stepSequence.GetMinSpeedInState(currentStepStateId);
        bool canSlowDownTargetSpeed = useTargetSpeed && targetSpeed > minSpeedInStateK;

        if (canSlowDownTargetSpeed || canSlowDownTargetDistance) {
          // Slowing down
          break;
        }
      } while (true);

      return currentStepStateId;
    }

    /// <summary>
    /// Copies movement settings onto the animation mover. Allowing slides widens the direct-reach
    /// distance from 0.01 to 0.3. Physics sync selects rigidbody sync, and every other follow mode
    /// selects forced velocity.
    /// </summary>
    public static void UpdateMovementMode(this CharacterMovementSettings movementSettings, SpriteAnimationMovement animationPlayerMovement) {
      animationPlayerMovement.maxDistanceToTarget = movementSettings.maxTargetDistance;
      animationPlayerMovement.alwaysDirectlyReachTargetDist = movementSettings.allowSlide ? 0.3f : 0.01f;
      animationPlayerMovement.offsetMultiplier = movementSettings.maxSpeedMultiplier;
      animationPlayerMovement.movementMode = movementSettings.followMode == CharacterFollowMode.SyncWithPhysics
        ? SpriteAnimationMovementMode.SyncWithRigidbody : SpriteAnimationMovementMode.ForceVelocity;
      animationPlayerMovement.targetLerp = movementSettings.targetLerp;
    }

    /// <summary>
    /// Takes the target speed of the fastest sequence at the current index plus the offset, clamped
    /// to 1 through the last index, times the multiplier. Example: index 0 with offset 0 uses index
    /// 1; with five elements, index 6 uses 4.
    /// </summary>
    public static float GetMaxSpeed(this CharacterStateWalkRun movementStateData, CharacterMovementSettings movementSettings) {
      var maxSpeedSequence = movementSettings.steps.GetFastestSequence();
      
      var optimalState = movementStateData.currentStepStateId + movementSettings.maxSpeedStateOffset;
      optimalState = Mathf.Max(optimalState, 1);
      optimalState = Mathf.Min(optimalState, maxSpeedSequence.stepData.Count - 1);

      return maxSpeedSequence.GetCached(optimalState).targetSpeed * movementSettings.maxSpeedMultiplier;
    }

    public static float GetFriction(this CharacterMovementSettings movementSettings) {
      return !movementSettings.useFriction ? 0 : CharacterPhysicsRigidbodyState.defaultMaxFrictionForce;
    }

    /// <summary>
    /// A sequence is reselected only when none is set or the next index is 0. Slide offsets keep
    /// the fastest sequence whose minimum move distance the target distance reaches, or any
    /// sequence while the target moves; a later equal-speed one wins, and null remains if none
    /// fits. Physics sync takes the first entry.
    /// </summary>
    public static void UpdateActiveSequence(this CharacterStateWalkRun state, CharacterMovementSettings movementSettings, 
      CharacterVisualTargetState visualTargetState) {
      if (state.activeSequence != null && state.nextStepStateId != 0) return;

      switch (movementSettings.followMode) {
        case CharacterFollowMode.SlideOffsets:
          var stepSequenceCollection = movementSettings.steps;
          for (int i = 0; i < stepSequenceCollection.stepSequences.Count; i++) {
            if (stepSequenceCollection.stepSequences[i] != null) {
              stepSequenceCollection.stepSequences[i].CheckCache();
            }
          }

          StepSequence selectedSequence = null;
          var minMoveSpeed = stepSequenceCollection.GetMinMoveSpeed();
          var isMoving = visualTargetState.targetVelocity.magnitude > minMoveSpeed;
          for (int i = 0; i < stepSequenceCollection.stepSequences.Count; i++) {
            var stepSequence = stepSequenceCollection.stepSequences[i];
            if (stepSequence == null) continue;
            // last chosen sequence was bigger
            if (selectedSequence && selectedSequence._maxSpeed > stepSequence._maxSpeed) continue;
            // distance is too small and we are not moving
            if (visualTargetState.targetDistance < stepSequence._minMoveDist && 
              !isMoving) continue;
            selectedSequence = stepSequence;
          }
          state.activeSequence = selectedSequence;
          break;
        case CharacterFollowMode.SyncWithPhysics:
          state.activeSequence = movementSettings.steps.stepSequences[0];
          break;
      }
    }

    /// <summary>
    /// Advances one step: sets the foot from the pair just chosen, shifts next into current and
    /// current into previous, computes a new next index, counts the step, then settles the foot for
    /// the first step.
    /// </summary>
    public static void UpdateActiveStep(this CharacterStateWalkRun state, CharacterMovementSettings movementSettings, 
      CharacterVisualTargetState visualTargetState, SpriteAnimationDirection animationPlayerDirection) {
      if (state.activeSequence == null) return;

      var currentStepElement = state.activeSequence.GetCached(state.currentStepStateId);
      if (currentStepElement != null) {
        var stepChange = state.nextStepStateId - state.currentStepStateId;
        var stepPair = GetStepPair(currentStepElement, stepChange);
        if (stepPair != null) {
          // Flip alternates the foot, and None becomes Left; Randomize is a coin flip; any other
          // mode keeps the foot.
          switch (stepPair.switchSideModeAfterStep) {
            case StepSwitchMode.Flip:
              state.currentStepSide = state.currentStepSide == StepSide.Left ?
                StepSide.Right : StepSide.Left;
              break;
            case StepSwitchMode.Randomize:
              state.currentStepSide = Random.value > 0.5f ? StepSide.Right : StepSide.Left;
              break;
          }
        }
      }

      // Update board
      state.previousStepStateId = state.currentStepStateId;
      state.currentStepStateId = state.nextStepStateId;

      // Check next state
      var checkVelocity = false;
      var checkDistance = false;
      float minMoveDistance = 0;
      float targetVelocity = 0;
      float distance = 0;
      switch (movementSettings.followMode) {
        case CharacterFollowMode.SyncWithPhysics:
          if (state.stepCount == 0) {
            // First step always starts at first step of sequence
            state.nextStepStateId = 1;
          } else {
            // After the first step, physics sync decides by target velocity alone, because
            // checkDistance stays false.
            checkVelocity = true;
            targetVelocity = visualTargetState.targetVelocity.magnitude;
            state.nextStepStateId = GetNextStep(state, checkDistance, distance,
              checkVelocity, targetVelocity, minMoveDistance);
          }
          break;
        case CharacterFollowMode.SlideOffsets:
          // Slide offsets use distance when the settings ask for a target position, with a margin
          // of the collection's smallest move distance plus 0.05. Speed counts only when there is
          // no target position.
          checkDistance = movementSettings.useTargetPosition;
          if (checkDistance) {
            distance = visualTargetState.targetDistance;
            minMoveDistance = movementSettings.steps.GetMinMoveDist() + 0.05f;
          } 

          checkVelocity = !visualTargetState.hasTargetPosition && movementSettings.useTargetSpeed;
          if (checkVelocity) {
            targetVelocity = visualTargetState.targetVelocity.magnitude;
          }

          state.nextStepStateId = GetNextStep(state, checkDistance, distance,
            checkVelocity, targetVelocity, minMoveDistance);
          break;
      }
      state.stepCount++;

      // Random fills only an unset foot, and flipStepSide inverts the coin. TinyStep sets the foot
      // after every step: right when the look angle lies within 90 degrees of 90, so 30 gives
      // right and 200 gives left.
      switch (state.activeSequence.firstStepMode) {
        case FirstStepSideMode.Random:
          if (state.currentStepSide == StepSide.None) {
            if (movementSettings.flipStepSide) {
              state.currentStepSide = Random.value < 0.5f ? 
                StepSide.Right :StepSide.Left;
            } else {
              state.currentStepSide = Random.value > 0.5f ? 
                StepSide.Right : StepSide.Left;
            }
          }
          break;
        case FirstStepSideMode.TinyStep:
          state.currentStepSide = Mathf.Abs(Mathf.DeltaAngle(90, animationPlayerDirection.lookDirectionAngle)) < 90 ?
            StepSide.Right : StepSide.Left;
          break;
      }
    }
}
