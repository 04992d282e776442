/*
 * Moves a fade band up the camera view as a timer runs, switching every child of `groupObject`
 * that is above the band's lower edge to the `endInput` falling direction. `FinishedState` is set
 * on the first update in which no child is above that edge.
 */
using System;
using UnityEngine;

public class UpdatableSceneScript_FallingCharacterFinisher : UpdatableSceneScript {
	public float finishTime = 0.7F;
	public float fadeDistance = 3f;
	public GameObject groupObject;
	public CharacterFallingInHoleInputDir endInput;

	public override void OnUpdate(){
		// Example: a `FloatValue` of 0.35 with the default `finishTime` of 0.7 gives a progress of
		// 0.5. The value is clamped, so later times stay at 1.
		var progress = Mathf.Clamp01(GetComponent<FloatValue>().value/finishTime);
		var rotatedRect = FirstInstance<CameraGroup>.Object.viewport.viewRect;
		// The band's lower edge goes from the bottom of the view rectangle to its top as progress
		// goes from 0 to 1. The band itself is `fadeDistance` tall.
		var min = Mathf.Lerp(rotatedRect.rectangle.yMin, rotatedRect.rectangle.yMax, progress);
		var max = min + fadeDistance;
		var notEnded = false;
		for (var i = 0; i < groupObject.transform.childCount; i++){
			var character = groupObject.transform.GetChild(i).gameObject;
			// Example: with min 2 and max 5, a child at y 3.5 gives 0.5, and a child at y 2 or
			// lower gives 0.
			var value = Mathf.InverseLerp(min, max, character.transform.position.y);
			// Any child above `min` keeps the scene running, whether or not it has an input
			// switch.
			if(value > 0){
				var switcher = character.GetComponent<CharacterFallingInHoleInputSwitch>();
				if(switcher){
					switcher.inputDir = endInput;
				}
				notEnded = true;
			}
		}

		if(!notEnded){
			GetComponent<FinishedState>().isFinished = true;
		}
	}
}
