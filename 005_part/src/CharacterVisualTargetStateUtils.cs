/*
 * Computes where a character's visible transform should head and writes the result into
 * currentVisualTargetState. Without a target mode, the goal is the rigidbody position extrapolated
 * by its velocity. Position mode takes the physics target point and velocity instead; velocity
 * mode keeps the extrapolated point but uses the target velocity. It then measures the gap from
 * the transform, and the difference from the animation velocity, to set both reach states.
 */
using UnityEngine;

internal static class CharacterVisualTargetStateUtils {
    public static void UpdateVisualTargetState(this Character character) {
      var physicsObject = character.physicsRigidbodyState.physicsObject;

      // Returning here leaves the previous visual target state as it was.
      if (!physicsObject) {
        // Rigidbody is disabled
        return;
      }

      var rigidbody = physicsObject.physicsRigidbody;
      var movementSettings = character.movementSettingsManager.currentMovementSettings;

      var hasTargetPosition = false;
      var velocity = rigidbody.velocity;
      // For example, a velocity of (2,0) with an extrapolationTime of 0.5 puts the default goal 1
      // unit ahead of the rigidbody.
      var targetPosition = rigidbody.position + velocity * movementSettings.extrapolationTime;
      var targetVelocity = velocity;
      var characterPhysicsTargetState = character.currentTargetState;
      switch (characterPhysicsTargetState.targetMode) {
        case CharacterMovementTargetMode.Position:
          targetPosition = characterPhysicsTargetState.targetPosition;
          targetVelocity = characterPhysicsTargetState.targetVelocity;
          hasTargetPosition = true;
          break;
        case CharacterMovementTargetMode.Velocity:
          targetVelocity = characterPhysicsTargetState.targetVelocity;
          break;
      }

      var currentPosition = (Vector2) character.transform.position;
      var currentAnimVelocity = character.animationPlayerMovement.velocity;

      // Calculate target visual values
      var vectorToTarget = targetPosition - currentPosition;
      var distance = vectorToTarget.magnitude;
      var targetVelocityDifference = targetVelocity - currentAnimVelocity;

      // Check if we are at the target position and velocity
      var minMoveDist = movementSettings.steps.GetMinMoveDist();
      var currentVisualTargetState = character.currentVisualTargetState;

      currentVisualTargetState.currentPosition = currentPosition;
      currentVisualTargetState.targetPosition = targetPosition;
      currentVisualTargetState.targetVelocity = targetVelocity;
      currentVisualTargetState.vectorToTarget = vectorToTarget;
      currentVisualTargetState.targetDistance = distance;
      // Position is reached within the minimum move distance; velocity is reached within 0.01 of
      // the animation velocity.
      currentVisualTargetState.positionReachState = distance < minMoveDist ? TargetReachState.Reached : TargetReachState.TryingToReach;
      currentVisualTargetState.velocityReachState = 
        targetVelocityDifference.magnitude < 0.01 ? TargetReachState.Reached : TargetReachState.TryingToReach;
      currentVisualTargetState.hasTargetPosition = hasTargetPosition;
    }
}
