/*
 * On a secondary press over a character under controlled kinematic control, this queues the
 * character in this object's KinematicRelease list and plays feedback audio at its position.
 */
using UnityEngine;

public class Input_ReleaseKinematic : InputScheme
{
	protected override void HandleInputEvent(InputEventData inputEventData)
	{
		base.HandleInputEvent(inputEventData);

		var type = inputEventData.type;
		if (type != InputEventType.SecondaryPressed)
		{
			return;
		}

		var character = inputEventData.GetTarget<Character>();
		if (!character)
		{
			return;
		}

		if (!character.physicsRigidbodyState.isControlledKinematic)
		{
			return;
		}

		GetComponent<KinematicRelease>().charactersToRelease.Add(character);
		
		InputFeedbackAudioUtils.DoFeedback(gameObject, character.transform.position);
	}
}
