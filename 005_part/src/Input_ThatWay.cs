/*
 * A two-step tap dialogue. The first tapped character points outward, says the "this way" line and
 * is remembered. Tapping a different character makes it point outward and say the "no that way"
 * line. When that speech ends, the scheme finishes and saves the pointing angle. Taps are ignored
 * while any group member is talking, and after finishing.
 */
using UnityEngine;

using System.Linq;

using Playables;

public class Input_ThatWay : InputScheme
{
	bool finished;

	static string thisWay { get { return "talk_thisway"; } }
	static string noThatWay { get { return "talk_nothatway"; } }

	Character thisWayCharacter;

	protected override void HandleInputEvent(InputEventData inputEventData)
	{
		base.HandleInputEvent(inputEventData);

		if (finished) return;

		if (inputEventData.type == InputEventType.Tap)
		{
			var character = inputEventData.GetTarget<Character>();
			if (!character)
			{
				return;
			}

			var group = character.group.groupObjects;
			// Blocking taps while anyone speaks also blocks further taps until the callback sets
			// finished.
			if (group.Any((c) => { return c.talkingObject.isTalking; }))
			{
				return;
			}

			if (thisWayCharacter && character != thisWayCharacter)
			{
				// The normalized visible position, so the character points away from the world
				// origin.
				var pointDir = character.visiblePosition.normalized;
				character.pointingState.SetPointAtDirection(pointDir);

				System.Action<TalkingObject> onFinished = (o) =>
				{
					GetComponent<FinishedState>().isFinished = true;
					finished = true;

					var pointAngle = mathutils.vectorToAngle(pointDir);
					var sceneObject = GetComponent<GameSceneReference>().sceneObject;
					SceneState_AngleUtils.SaveAngle(sceneObject, pointAngle);	
				};

				TalkingObjectUtils.Say(character.talkingObject,
					noThatWay,
					onFinished);
			}
			else
			{
				// Tapping the remembered character again repeats its line, and a tap on another
				// character while none is remembered makes that one the remembered character.
				character.pointingState.SetPointAtDirection(character.visiblePosition.normalized);
				TalkingObjectUtils.Say(character.talkingObject,
					thisWay, null);

				thisWayCharacter = character;
			}
		}
	}
}
