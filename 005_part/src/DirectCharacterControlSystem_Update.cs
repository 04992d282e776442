/*
 * Steers the first character of the target group toward the pointer: it forces position targeting,
 * moves the target to the pointer's world position while pressed, then refreshes intent, physics
 * and visual target states.
 */
using System;
using UnityEngine;

public class DirectCharacterControlSystem_Update : SimpleSystem<DirectCharacterControl>
{
	protected override void OnUpdateInstance (DirectCharacterControl obj)
	{
		CharacterGroup group = obj.targetGroupObject.GetComponent<CharacterGroup>();
		if (group.groupObjects.Count == 0) return;
		Character character = group.groupObjects[0]; //##hack only control the group's first character
		if (character == null) return;
		
		CharacterPhysicsTargetStateUtils.UpdatePhysicsTargetState(character); //Make sure we read from the correct target state
		// Switching mode anchors the target at the character's current position rather than
		// keeping an earlier targetPosition.
		if (character.currentTargetSettings.manualSettings.targetMode != CharacterMovementTargetMode.Position)
		{
			character.currentTargetSettings.manualSettings.targetPosition = (Vector2)character.transform.position;
			character.currentTargetSettings.manualSettings.targetMode = CharacterMovementTargetMode.Position;
		}
		
		if ( FirstInstance<InputManager>.Object.IsPointerPressed )
		{
			// With requireClickOnEmpty set, presses over any pointer object are ignored.
			if ( !obj.requireClickOnEmpty || !FirstInstance<InputManager>.Object.CurrentPointerObject )
			{
				character.currentTargetSettings.manualSettings.targetPosition = (Vector2)FirstInstance<InputManager>.Object.worldPos;
			}
		}
		
		CharacterTargetSettingsUtils.UpdateTargetSettingsFromIntent(character.intentReceiver, character.currentTargetSettings);
		CharacterPhysicsTargetStateUtils.UpdatePhysicsTargetState(character);
		CharacterVisualTargetStateUtils.UpdateVisualTargetState(character);
	}
}
