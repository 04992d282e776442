/*
 * A pointer down on a swimmer dips its body fully and splashes, and moving over it while pressed
 * keeps it splashing.
 */
using UnityEngine;

using Playables;

public class Input_SwimWave : InputScheme
{
	protected override void HandleInputEvent(InputEventData e)
	{
		base.HandleInputEvent(e);

		if (!e.targetObject) return;

		// Both components are fetched before the event type is checked; only PointerMoved and
		// PointerDown use them, and those events need them present.
		var splashState = e.targetObject.GetComponent<WaterSurfaceSplashState>();

		var swimPhysics = e.targetObject.GetComponent<SwimCharacterPhysics>();
		switch (e.type)
		{
			case InputEventType.PointerMoved:
				if (e.inputHandleObject.GetComponent<InputHandlePressedState>().IsPointerPressed)
				{
					splashState.triggerWave = true;
				}
				break;
			case InputEventType.PointerDown:
				swimPhysics.bodyState = new BodyState1(-1, 0);
				splashState.triggerWave = true;
				break;
		}
	}
}
