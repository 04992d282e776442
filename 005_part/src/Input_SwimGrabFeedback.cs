/*
 * Triggers a splash wave on the target's WaterSurfaceSplashState when a drag starts or a click
 * lands on it; other events and targets without the state are ignored.
 */
using UnityEngine;

using Playables;

public class Input_SwimGrabFeedback : InputScheme
{
	protected override void HandleInputEvent(InputEventData inputEventData)
	{
		base.HandleInputEvent(inputEventData);
		
		var state = inputEventData.GetTarget<WaterSurfaceSplashState>();
		if (!state)
		{
			return;
		}
		
		if (inputEventData.type == InputEventType.DragStart
			|| inputEventData.type == InputEventType.Click)
		{
			state.triggerWave = true;
		}
	}
}
