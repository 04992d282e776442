/*
 * A pointing dialogue within a character group, driven by secondary-down clicks. The state starts
 * at WaitForStart, and the first click sets the current target to the group's first member.
 * Clicking a different character hands the role over: the old target points at the new one.
 * Clicking the current target again passes the pointing on to its nearest character that is not
 * yet pointing. When none is left, the clicked character says the closing line, and the scheme
 * finishes once that speech ends. Clicks in Finishing and Finished are ignored, because the switch
 * has no case for them.
 */
using UnityEngine;


using System.Collections.Generic;

using Playables;

public class Input_PointToClosest : InputScheme
{
	string alright = "talk_alright";
	string iwontdoit = "talk_iwontdoit";
	string youdoit = "talk_youdoit";
	string noyoudoit = "talk_noyoudoit";
	string noyou = "talk_noyou";

	Character currentTarget;
	bool saidFullSentence;

	enum State { WaitForPoint, Finishing, WaitForStart, Finished }
	State state = State.WaitForStart;

	protected override void HandleInputEvent(InputEventData inputEventData)
	{
		base.HandleInputEvent(inputEventData);

		var type = inputEventData.type;
		if (type != InputEventType.SecondaryDown)
		{
			return;
		}

		var clickedCharacter = inputEventData.GetTarget<Character>();
		if (!clickedCharacter)
		{
			return;
		}

		if (currentTarget == null)
		{
			currentTarget = clickedCharacter.group.groupObjects[0];
		}

		switch (state)
		{
			case State.WaitForPoint:
				if (clickedCharacter != currentTarget)
				{
					// The first refusal uses the full sentence and later ones the short form; it
					// is said by the current target before Point replaces it.
					if (saidFullSentence)
					{
						TalkingObjectUtils.Say(currentTarget.talkingObject,
							noyou);
					}
					else
					{
						TalkingObjectUtils.Say(currentTarget.talkingObject,
							noyoudoit);
						saidFullSentence = true;
					}
				}
				Point(clickedCharacter);
				break;
			case State.WaitForStart:
				if (clickedCharacter != currentTarget)
				{
					state = State.WaitForPoint;
					var targetCharacter = currentTarget;
					Point(clickedCharacter);
					// Captured before Point, so the previous target says the line even though
					// currentTarget now holds the clicked character.
					TalkingObjectUtils.Say(targetCharacter.talkingObject,
						youdoit);
				}
				else
				{
					if (!clickedCharacter.talkingObject.isTalking)
					{
						TalkingObjectUtils.Say(clickedCharacter.talkingObject,
							iwontdoit);
					}
				}
				break;
		}
	}

	void Point(Character clickedCharacter)
	{
		Character next;
		if (clickedCharacter != currentTarget)
		{
 			next = currentTarget;
			currentTarget = clickedCharacter;
			// Switching target clears pointing across the whole group, so the chain starts over.
			clickedCharacter.group.groupObjects.ForEach((c) =>
			{
				c.pointingState.SetPointAtNothing();
			});
		}
		else
		{
			// Finds characters that are not pointing, on the current target's physics layer, and
			// takes the first result as the next pointer.
			InteractionUtils.GetClosestObjectsSortedByDistance<CharacterPhysicsObject, Character>(
				currentTarget.gameObject.transform.position, currentTarget.gameObject,
				100,
				(o) => { return o.owner.GetComponent<Character>(); },
				tempClosestCharacterResults,
				(c) => { return c.pointingState.pointAtMode == CharacterPointAtMode.NotPointing; },
				-1,
				1 << currentTarget.gameObject.GetComponent<CharacterPhysicsRigidbodyState>().unityPhysicsLayer);

			next = tempClosestCharacterResults.Count == 0 ? null : tempClosestCharacterResults[0];
		}
		
		if (next)
		{
			// Counted before next starts pointing; a count of 2 or 4 gives a spoken word, and any
			// other count plays audio feedback instead.
			var count = clickedCharacter.group.groupObjects.TrueCount(
				(character) => character.pointingState.IsPointing());

			string word = GetWord(count);
			if (word != null)
			{
				TalkingObjectUtils.Say(next.talkingObject, word);
			}
			else
			{
				InputFeedbackAudioUtils.DoFeedback(gameObject, 
					clickedCharacter.transform.position);
			}

			next.pointingState.SetPointAtTarget(currentTarget.gameObject);
		}
		else
		{
			TalkingObjectUtils.Say(clickedCharacter.talkingObject, alright,
				(o) =>
				{
					var finishedState = GetComponent<FinishedState>();
					if (finishedState)
					{
						finishedState.isFinished = true;
					}

					state = State.Finished;
				});
			// Finishing blocks further clicks until the callback moves the state to Finished.
			state = State.Finishing;
		}
	}

	string GetWord(int id)
	{
		if (id == 2)
		{
			return "talk_yes";
		}
		else if (id == 4)
		{
			return "talk_you";
		}

		return null;
	}

	/// <summary>
	/// A static buffer shared by all instances and refilled by each search.
	/// </summary>
	static List<Character> tempClosestCharacterResults =
		new List<Character>();
}
