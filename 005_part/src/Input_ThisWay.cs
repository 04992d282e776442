/*
 * On the first update, every member of the group is sent an idle intent. After that, the first tap
 * on an idle character makes it point outward and say the "this way" line. When the speech ends,
 * the scheme is marked finished and the pointing angle is saved to the scene.
 */
using UnityEngine;


using Playables;

public class Input_ThisWay : InputScheme
{
	public GameObject groupObject;
	bool finished;

	static string thisWay { get { return "talk_thisway"; } }

	bool didIdle;

	public override void OnUpdate()
	{
		// Runs once, before the base update, so the idle intents go out before any input is
		// handled.
		if (!didIdle)
		{
			didIdle = true;

			var groupList = groupObject.GetComponent<CharacterGroup>();
			if (groupList)
			{
				for (int i = 0; i < groupList.groupObjects.Count; i++)
				{
					groupList.groupObjects[i].intentReceiver.Do(new CharacterIntent<IdleAction> { action = new IdleAction() });
				}
			}
		}
		
		base.OnUpdate();
	}

	protected override void HandleInputEvent(InputEventData inputEventData)
	{
		base.HandleInputEvent(inputEventData);

		if (inputEventData.type == InputEventType.Tap)
		{
			var character = inputEventData.GetTarget<Character>();
			if (!character)
			{
				return;
			}

			if (character.stateManager.isIdle && !finished)
			{
				var pointDir = character.visiblePosition.normalized;
				character.pointingState.SetPointAtDirection(pointDir);

				TalkingObjectUtils.Say(character.talkingObject,
					thisWay,
					(o) =>
					{
						var finishedState = GetComponent<FinishedState>();
						if (finishedState)
						{
							finishedState.isFinished = true;
						}

						var sceneObject = GetComponent<GameSceneReference>().sceneObject;
						var pointAngle = mathutils.vectorToAngle(pointDir);
						SceneState_AngleUtils.SaveAngle(sceneObject, pointAngle);
					});
				// Set at once rather than in the callback, so all later taps are ignored even
				// while the line is still being spoken.
				finished = true;
			}
		}
	}
}
