/*
 * Turns pointer events on Singer targets into singing, body dips and splash waves. When a
 * GroupFilter exists, targets outside its group are ignored. A pointer down, or entering a singer
 * while any pointer is pressed as in a swipe, advances a sing sequence and sets the pitch. It also
 * starts singing and the note display, stamps the input time, and enables falling into holes.
 */
using UnityEngine;

using Playables;

public class Input_Sing : InputScheme
{
	protected override void HandleInputEvent(InputEventData inputEventData)
	{
		base.HandleInputEvent(inputEventData);

		if (!inputEventData.targetObject)
		{
			return;
		}

		var groupFilter = GetComponent<GroupFilter>();
		if (groupFilter && !inputEventData.targetObject.transform.IsChildOf(groupFilter.groupObject.transform))
		{
			return;
		}

		var singer = inputEventData.GetTarget<Singer>();
		if (!singer)
		{
			return;
		}

		bool isFirstSwipe = false;
		bool pointerDown = inputEventData.type == InputEventType.PointerDown;
		bool pointerEnter = inputEventData.type == InputEventType.PointerEnter;
		// The press check uses the global InputManager, not this event's handle.
		if (pointerDown || (pointerEnter && FirstInstance<InputManager>.Object.IsPointerPressed))
		{
			isFirstSwipe = true;

			var lastInputTime = GetComponent<LastInputTime>();
			if (lastInputTime)
			{
				lastInputTime.lastInputTime = Time.time;
			}

			var singerSequence = singer.GetComponent<SingSequenceState>();
			var sequence = GetComponent<SingSequenceState>();
			// The singer's own sequence takes priority over this object's; with neither, the pitch
			// is left unchanged.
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

			singer.isSinging = true;
			singer.showNote = true;

			var character = singer.GetComponent<Character>();
			if (character)
			{
				character.stateManager.fallInHoleEnabled = true;
			}
		}

		// A secondary down dips the swimmer fully (-1), and pointer up leaves it half dipped
		// (-0.5).
		var physics = inputEventData.targetObject.GetComponent<SwimCharacterPhysics>();
		if (physics)
		{
			if (inputEventData.type == InputEventType.SecondaryDown)
			{
				physics.bodyState = new BodyState1(-1, 0);
			}
			else if (inputEventData.type == InputEventType.PointerUp)
			{
				physics.bodyState = new BodyState1(-0.5f, 0);
			}
		}

		bool secondaryDown = inputEventData.type == InputEventType.SecondaryDown;
		bool pointerExit = inputEventData.type == InputEventType.PointerExit;

		// Enter triggers a splash even without a press, and exit splashes too, so passing over a
		// singer splashes on both edges.
		if (pointerDown || secondaryDown || pointerExit || pointerEnter || isFirstSwipe)
		{
			var state = singer.GetComponent<WaterSurfaceSplashState>();
			if (state)
			{
				state.triggerWave = true;
			}
		}
	}
}
