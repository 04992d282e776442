/*
 * Holds two target settings sets: currentSettings, read when updating the physics target, and
 * manualSettings, copied into it when no move intent applies. Reset zeroes both.
 */
using System;
using UnityEngine;

public class CharacterTargetSettings : AutoSystemData<CharacterTargetSettings> {
    [Serializable]
    public struct TargetSettings {
      public GameObject targetObject;
      public Vector2 targetPosition;
      public ReachSettings reachSettings;
      public CharacterMovementTargetMode targetMode;
      public Vector2 targetVelocity;
    }

    internal TargetSettings currentSettings;
    internal TargetSettings manualSettings;

    public void ResetToDefaults() {
      currentSettings = new TargetSettings();
      manualSettings = new TargetSettings();
    }
}
