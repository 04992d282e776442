/*
 * Turns a character's current target settings into its physics target state, branching on the
 * target mode. Position mode resolves a goal point, adjusts it for reach distance and direction,
 * and marks it reached once the rigidbody is close enough. Velocity mode copies the requested
 * velocity and anchors the position at the rigidbody. Any other mode zeroes both vectors and sets
 * both reach states to NoTarget.
 */
using UnityEngine;

internal static class CharacterPhysicsTargetStateUtils {
    public static void UpdatePhysicsTargetState(this Character character) {
      var targetSettings = character.currentTargetSettings;
      var currentTargetState = character.currentTargetState;
      var targetMode = targetSettings.currentSettings.targetMode;
      if (targetMode == CharacterMovementTargetMode.Position) {
        var characterPhysicsObject = character.physicsRigidbodyState.physicsObject;

        currentTargetState.targetMode = targetSettings.currentSettings.targetMode;

        // The goal is the target object's position plus the stored offset. When no object is set,
        // the offset alone is used as an absolute point.
        Vector2 characterTarget = (targetSettings.currentSettings.targetObject ? (Vector2)targetSettings.currentSettings.targetObject.transform.position : Vector2.zero) + 
          targetSettings.currentSettings.targetPosition; 

        var reachDistance = CharacterIntentUtils.GetReachDistance(character.radiusComponent,
            targetSettings.currentSettings.targetObject,
            targetSettings.currentSettings.reachSettings.reachRadiusOffset,
            targetSettings.currentSettings.reachSettings.reachDistance);

        currentTargetState.targetPosition = CharacterIntentUtils.GetPos(characterPhysicsObject.physicsRigidbody.position, 
          characterTarget, reachDistance, targetSettings.currentSettings.reachSettings.reachDirection);
        
        currentTargetState.targetVelocity = Vector2.zero; // Doesn't matter, as position based movement
        var diff = (currentTargetState.targetPosition - characterPhysicsObject.physicsRigidbody.position);
        // Reached means closer than the step's minimum move distance plus a 0.1 margin, compared
        // squared. For example, a minimum of 0.4 gives 0.5, so a gap of length 0.3 (0.09 < 0.25)
        // counts as reached.
        var min = 0.1f + character.movementSettingsManager.currentMovementSettings.steps.GetMinMoveDist();
        var reached = diff.sqrMagnitude < min * min;
        currentTargetState.positionReachState = reached ? TargetReachState.Reached :
          TargetReachState.TryingToReach;
        currentTargetState.velocityReachState = TargetReachState.NoTarget; // Doesn't matter, as position based movement
      } else if (targetMode == CharacterMovementTargetMode.Velocity) {
        var characterPhysicsObject = character.physicsRigidbodyState.physicsObject;
        currentTargetState.targetMode = targetSettings.currentSettings.targetMode;
        currentTargetState.targetVelocity = targetSettings.currentSettings.targetVelocity;
        // The position is set to the rigidbody's own position, so anything reading targetPosition
        // in velocity mode sees no offset.
        currentTargetState.targetPosition = characterPhysicsObject.physicsRigidbody.position;
        currentTargetState.positionReachState = TargetReachState.NoTarget; // Doesn't matter, as velocity based movement
        currentTargetState.velocityReachState = TargetReachState.TryingToReach;
      } else {
        currentTargetState.targetMode = targetSettings.currentSettings.targetMode;
        currentTargetState.targetVelocity = Vector2.zero;
        currentTargetState.targetPosition = Vector2.zero;
        currentTargetState.positionReachState = TargetReachState.NoTarget;
        currentTargetState.velocityReachState = TargetReachState.NoTarget;
      }
    }
}
