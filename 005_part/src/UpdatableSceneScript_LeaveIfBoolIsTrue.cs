/*
 * Once a `BoolValue` turns true, every idle member of the target group is sent moving straight out
 * from the origin at the fastest speed its current movement steps allow. The outward direction is
 * saved as the scene's angle.
 */
using UnityEngine;

public class UpdatableSceneScript_LeaveIfBoolIsTrue : UpdatableSceneScript {
	public GameObject boolValueObject;
	public GameObject targetObject;
	
	public override void OnUpdate() {
		base.OnUpdate();
		if (!boolValueObject.GetComponent<BoolValue>().isTrue){
			return;
		}
		var group = targetObject.GetComponent<CharacterGroup>();
		for (var i = 0; i < group.groupObjects.Count; i++){
			var character = group.groupObjects[i];
			// Members already acting are skipped, so a member is only sent again after its intent
			// clears.
			if(character.intentReceiver.currentIntent == null){
				var speedLimit = StepSequenceCollectionUtils.GetPossibleMaxSpeed(character.movementSettingsManager.currentMovementSettings.steps);
				// Direction from the origin through the character. Example: a character at (3, 4)
				// heads along (0.6, 0.8). A character at the origin gets a zero direction and so a
				// zero velocity.
				var direction = character.visiblePosition.normalized;
				var velocity = direction * speedLimit;
				character.intentReceiver.Do(new CharacterIntent<MoveDirectionAction>{
					action = new MoveDirectionAction{
						targetVelocity = velocity
					}
				});
				// The angle is saved once for each member sent on this frame.
				SceneState_AngleUtils.SaveAngle(GetComponent<GameSceneReference>().sceneObject, direction);
			}
		}
	}
}
