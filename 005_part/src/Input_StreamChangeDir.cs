/*
 * On a secondary press over a character in the source group, the character moves to the
 * destination group, the input time is stamped, and an optional counter counts the moves.
 */
using UnityEngine;

using Playables;

public class Input_StreamChangeDir : InputScheme
{
	public GameObject sourceGroupObject;
	public GameObject destinationGroupObject;

	protected override void HandleInputEvent(InputEventData e)
	{
		base.HandleInputEvent(e);

		if (e.type != InputEventType.SecondaryPressed)
		{
			return;
		}

		var clickedCharacter = e.GetTarget<Character>();
		if (!clickedCharacter)
		{
			return;
		}

		// The character must carry a GroupItem; one from any other group is ignored.
		if (clickedCharacter.GetComponent<GroupItem>().groupObject != sourceGroupObject)
		{
			return;
		}

		CharacterGroupUtils.ChangeGroupObject(clickedCharacter, destinationGroupObject);

		var lastInputTime = GetComponent<LastInputTime>();
		if (lastInputTime)
		{
			lastInputTime.lastInputTime = Time.time;
		}

		var intValue = GetComponent<IntValue>();
		if (intValue)
		{
			intValue.value++;
		}
	}
}
