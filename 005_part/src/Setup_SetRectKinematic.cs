/*
 * Splits a group using a strip of fixed `width` along the left edge of a `WorldRectangle`. Members
 * inside the strip become controlled-kinematic, and all the others have their input collider
 * turned off.
 */
using System;
using UnityEngine;

public class Setup_SetRectKinematic : AutoSystemData<Setup_SetRectKinematic> {
	public float width = 8f;
	public GameObject rectangleObject;
	public GameObject groupObject;

	#region System

	public class SetupSys : SimpleSystem<Setup_SetRectKinematic> {
		protected override void OnUpdateInstance(Setup_SetRectKinematic obj) {
			var rect = obj.rectangleObject.GetComponent<WorldRectangle>().rect;
			var group = obj.groupObject.GetComponent<CharacterGroup>();
			// The strip starts at the rectangle's bottom-left corner and covers its full height.
			// Example: `xMin` 0 and the default width 8 cover x from 0 to 8.
			var rect1 = new Rect(rect.xMin, rect.yMin, obj.width, rect.height);
			for (var i = 0; i < group.groupObjects.Count; i++){
				var character = group.groupObjects[i];
				// The test uses each character's `visiblePosition`.
				if(rect1.Contains(character.visiblePosition)){
					CharacterPhysicsRigidbodyStateUtils.SetIsControlledKinematic(character.physicsRigidbodyState,true);
				}
				else{
					CharacterInputObjectUtils.SetInputColliderEnabled(character.inputObjectState,false);
				}
			}
		}
	}

	#endregion
}
