/*
 * Holds a character's physics target as written by UpdatePhysicsTargetState: the mode, a target
 * position and velocity, and whether each has been reached. ToString prints one "name: value" line
 * per field for inspection.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class CharacterPhysicsTargetState : AutoSystemData<CharacterPhysicsTargetState> {
    internal CharacterMovementTargetMode targetMode;
    internal TargetReachState positionReachState;
    internal TargetReachState velocityReachState;
    internal Vector2 targetPosition;
    internal Vector2 targetVelocity;

    public override string ToString() {
      return string.Format("{0}: {1}\n", "targetMode", targetMode) +
        string.Format("{0}: {1}\n", "positionReachState", positionReachState) +
        string.Format("{0}: {1}\n", "velocityReachState", velocityReachState) +
        string.Format("{0}: {1}\n", "targetPosition", targetPosition) + 
        string.Format("{0}: {1}\n", "targetVelocity", targetVelocity);
    }

    /// <summary>
    /// Defaults put both reach states at TryingToReach rather than NoTarget, with zero vectors and
    /// mode None.
    /// </summary>
    public void ResetToDefaults() {
      targetMode = CharacterMovementTargetMode.None;
      positionReachState = TargetReachState.TryingToReach;
      velocityReachState = TargetReachState.TryingToReach;
      targetPosition = new Vector2();
      targetVelocity = new Vector2();
    }
}
