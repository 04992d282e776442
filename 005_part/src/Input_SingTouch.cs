/*
 * Every frame, for each pressed input handle, each touched object's Singer advances its sing
 * sequence and sings. Its swim body dips more the closer the touch is to it. Every touched object
 * is expected to carry both Singer and SwimCharacterPhysics.
 */
using UnityEngine;


using Playables;

public class Input_SingTouch : InputScheme
{
	public override void OnUpdate()
	{
		base.OnUpdate();
        
		var list = FirstInstance<InputManager>.Object.inputHandles;
		// Handles that are not pressed are skipped, and the handles after them are still
		// processed this frame.
		foreach (var item in list)
		{
			var isPressed = item.Value.GetComponent<InputHandlePressedState>().IsPointerPressed;
			if (!isPressed)
			{
				continue;
			}
		
			var touchState = item.Value.GetComponent<InputHandleTouchState>();
			var touchedObjects = touchState.touchedObjects;
			for (int i = 0; i < touchedObjects.Count; i++)
			{
				var targetObject = touchedObjects[i];
				var singer = targetObject.GetComponent<Singer>();

				var singerSequence = singer.GetComponent<SingSequenceState>();
				var sequence = GetComponent<SingSequenceState>();
				// The sequence advances on every frame the object stays touched, not only on first
				// contact.
				if (singerSequence)
				{
					SingSequenceUtils.Next(singerSequence);
					singer.tonePitch = SingSequenceUtils.GetCurrentTonePitch(singerSequence);
				}
				else if (sequence)
				{
					SingSequenceUtils.Next(sequence);
					singer.tonePitch = SingSequenceUtils.GetCurrentTonePitch(sequence);
				}

				if (!singer.isSinging)
				{
					singer.isSinging = true;
					singer.showNote = true;
				}

				var physics = targetObject.GetComponent<SwimCharacterPhysics>();
		
				var distance = ((Vector2)targetObject.transform.position - (Vector2)touchState.GetComponent<InputHandlePositionState>().position).magnitude;

				// With maxTouchRadius 2 and distance 0.5 this gives 0.75, so bodyState is -0.75;
				// at distance 2 or more it is 0.
				var targetAmount = Mathf.InverseLerp(touchState.touchSettings.maxTouchRadius, 0, distance);

				physics.bodyState = new BodyState1(-targetAmount, 0);
			}
		}
	}
}
