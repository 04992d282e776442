/// <summary>
/// Reports whether a character must step. With SlideOffsets, that is when the visual target
/// distance exceeds the minimum move distance. With SyncWithPhysics, it is when target speed
/// exceeds the minimum speed, compared squared. Otherwise it is false.
/// </summary>
public static class CharacterTargetUtils {
    internal static bool RequireStep(Character character) {
      var currentSettings = character.movementSettingsManager.currentMovementSettings;
      switch (currentSettings.followMode) {
        case CharacterFollowMode.SlideOffsets:
          var minMoveDist = currentSettings.steps.GetMinMoveDist();
          return character.currentVisualTargetState.targetDistance > minMoveDist;
        case CharacterFollowMode.SyncWithPhysics:
          var minMoveSpeed = currentSettings.steps.GetMinMoveSpeed();
          return character.currentVisualTargetState.targetVelocity.sqrMagnitude > minMoveSpeed * minMoveSpeed;
      }

      return false;
    }
}
