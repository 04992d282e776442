/*
 * Holds the visual view of a character's target as computed by UpdateVisualTargetState: where the
 * transform is, where it should head, the vector and distance between them, the wanted velocity,
 * and whether position and velocity count as reached.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class CharacterVisualTargetState : AutoSystemData<CharacterVisualTargetState> {
    internal float targetDistance;
    internal Vector2 vectorToTarget;
    internal Vector2 currentPosition;
    internal Vector2 targetPosition;
    internal Vector2 targetVelocity;
    internal TargetReachState positionReachState;
    internal TargetReachState velocityReachState;
    internal bool hasTargetPosition;

    public void ResetToDefaults() {
      targetDistance = 0;
      vectorToTarget = new Vector2();
      currentPosition = new Vector2();
      targetPosition = new Vector2();
      targetVelocity = new Vector2();
      positionReachState = TargetReachState.TryingToReach;
      velocityReachState = TargetReachState.TryingToReach;
      hasTargetPosition = false;
    }
}
