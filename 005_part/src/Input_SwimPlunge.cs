/*
 * On a secondary press while the handle is pressed, a swimming character in the filtered group is
 * told to start diving down, and an optional counter counts the dives.
 */
using UnityEngine;

using Playables;

public class Input_SwimPlunge : InputScheme
{
	protected override void HandleInputEvent(InputEventData e)
	{
		base.HandleInputEvent(e);

		if (!e.targetObject) return;

		var groupFilter = GetComponent<GroupFilter>();
		if (groupFilter && !e.targetObject.transform.IsChildOf(groupFilter.groupObject.transform))
		{
			return;
		}

		// Targets reaching the SecondaryPressed case must have a SwimCharacterState.
		var state = e.targetObject.GetComponent<SwimCharacterState>();
		switch (e.type)
		{
			case InputEventType.SecondaryPressed:
				// Only the Swimming state starts a dive, so repeated presses during a dive neither
				// restart it nor count again.
				if (e.inputHandleObject.GetComponent<InputHandlePressedState>().IsPointerPressed
					&& state.currentState == SwimCharacterState.State.Swimming)
				{
					state.targetState = SwimCharacterState.State.StartDivingDown;

					var intValue = GetComponent<IntValue>();
					if (intValue)
					{
						intValue.value++;
					}
				}
				break;
		}
	}
}
