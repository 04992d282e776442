/*
 * Fills a character's current target settings from its current intent. A move-target intent gives
 * position mode with its object, offset and reach settings. A move-direction intent gives velocity
 * mode with no object and default reach. Any other intent, a null one included, copies
 * manualSettings over currentSettings.
 */
using UnityEngine;

internal static class CharacterTargetSettingsUtils {
  public static void UpdateTargetSettingsFromIntent(IntentReceiver intentReceiver, CharacterTargetSettings targetSettings) {
    var intent = intentReceiver.currentIntent;
    if (intent is CharacterIntent<MoveTargetAction> moveTargetIntent) {
      targetSettings.currentSettings.targetObject = moveTargetIntent.action.targetObject;
      targetSettings.currentSettings.targetPosition = moveTargetIntent.action.targetOffset;
      targetSettings.currentSettings.reachSettings = moveTargetIntent.action.reachSettings;
      targetSettings.currentSettings.targetMode = CharacterMovementTargetMode.Position;
      targetSettings.currentSettings.targetVelocity = Vector2.zero;
    } else if (intent is CharacterIntent<MoveDirectionAction> moveDirectionIntent) {
      targetSettings.currentSettings.targetObject = null;
      targetSettings.currentSettings.targetPosition = Vector2.zero;
      targetSettings.currentSettings.reachSettings = new ReachSettings();
      targetSettings.currentSettings.targetMode = CharacterMovementTargetMode.Velocity;
      targetSettings.currentSettings.targetVelocity = moveDirectionIntent.action.targetVelocity;
    } else {
      // TargetSettings is a struct, so this copies by value, and later edits to currentSettings
      // leave manualSettings untouched.
      targetSettings.currentSettings = targetSettings.manualSettings;
    }
  }
}
