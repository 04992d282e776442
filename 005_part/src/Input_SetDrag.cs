/*
 * On a tap, this sets the tapped Rigidbody2D's drag to the configured value, and taps on anything
 * without one are ignored.
 */
using UnityEngine;

public class Input_SetDrag : InputScheme
{
	public float drag;

	protected override void HandleInputEvent(InputEventData inputEventData)
	{
		base.HandleInputEvent(inputEventData);
		
		if (inputEventData.type == InputEventType.Tap)
		{
			var rigidbody = inputEventData.GetTarget<Rigidbody2D>();
			if (!rigidbody)
			{
				return;
			}
			
			rigidbody.drag = drag;
		}
 	}
}
