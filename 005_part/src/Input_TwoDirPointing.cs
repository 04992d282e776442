/*
 * Runs a tap game in which the player flips characters to point one way or the other until the
 * group agrees, after which one other member turns against the group. A `progressState` machine
 * links the two methods. `HandleInputEvent` flips the tapped character, makes it speak, and moves
 * the state to `WaitForAnnoying` once the group agrees. `OnUpdate` waits `annyoingDelay` seconds
 * after the last tap, then turns a random other member the opposite way. Tapping that member ends
 * the game, and `OnUpdate` raises `FinishedState` once nobody in the group is still talking. Every
 * frame `OnUpdate` also writes the angle of the majority direction into a `FloatValue`.
 */
using UnityEngine;

public class Input_TwoDirPointing : InputScheme {
	private Vector2 thisWayDir = Vector2.right;
	private bool interactionFinished;
	/// <summary>
	/// Seconds, measured from the last tap, that the group must stay in agreement before another
	/// member turns the opposite way.
	/// </summary>
	public float annyoingDelay = 1.5f;

	public static readonly RandomBag<string> alrightthisway = new RandomBag<string>("talk_alrightthisway");
	public static readonly RandomBag<string> alrightthatway = new RandomBag<string>("talk_alrightthatway");

	/// <summary>
	/// Flow: `WaitingForSameDir` becomes `WaitForAnnoying` when a tap leaves the group agreeing,
	/// and goes back if a later tap breaks it. `WaitForAnnoying` becomes `LastIsAnnoying` when
	/// `OnUpdate` flips a member. `LastIsAnnoying` becomes `Finished` if that member is tapped,
	/// otherwise it returns to `WaitingForSameDir`.
	/// </summary>
	private enum ProgressState{
		WaitingForSameDir,
		LastIsAnnoying,
		Finished,
		WaitForAnnoying,
	}

	ProgressState progressState;
	private ThiswayThatwayUtils.PointingDirection lastDir;
	Character lastClicked;
	float lastChangeTime;
	Character lastAnnoyingCharacter;

	public override void OnUpdate(){
		base.OnUpdate();
		if(lastClicked){
			if(progressState == ProgressState.WaitForAnnoying){
				if(Time.time > lastChangeTime + annyoingDelay){
					// Picks a random group member other than the last tapped one, so the player
					// has to find and tap a different character.
					var c = lastClicked.group.groupObjects.GetRandom(character => character != lastClicked);
					var annoyingDir = -c.pointingState.pointAtDirection;
					CharacterPointingStateUtils.SetPointAtDirection(c.pointingState, annoyingDir);
					lastAnnoyingCharacter = c;
					var thatdir = ThiswayThatwayUtils.GetDir(lastAnnoyingCharacter, thisWayDir);
					// The flipped member speaks a line chosen from its new direction and the
					// direction of the last tap.
					TalkingObjectUtils.Say(lastAnnoyingCharacter.talkingObject, ThiswayThatwayUtils.GetText(thatdir, lastDir));
					progressState = ProgressState.LastIsAnnoying;
				}
				else{
					// Any earlier flipped member stops counting until the delay runs out again, so
					// tapping it now cannot end the game.
					lastAnnoyingCharacter = null;
				}
			}
			var difficultyValue = GetComponent<FloatValue>();
			var majorityDir = ThiswayThatwayUtils.GetMajorityDir(lastClicked.group, thisWayDir);
			// `GetMajorityDir` returns +1 or -1, so this is the angle of `thisWayDir` or of its
			// reverse. A tie counts as Thatway, giving the reversed vector.
			difficultyValue.value = mathutils.vectorToAngle((Unity.Mathematics.float2)(thisWayDir * (int) majorityDir));
		}

		if(interactionFinished && lastClicked){
			// The finished flag waits until every speech bubble has ended, so the last line is not
			// cut off.
			var allstopped = lastClicked.group.groupObjects.All(character => !character.talkingObject.isTalking);
			if(allstopped){
				GetComponent<FinishedState>().isFinished = true;
			}
		}
	}

	protected override void HandleInputEvent(InputEventData e){
		base.HandleInputEvent(e);
		if(e.type != InputEventType.Tap){
			return;
		}
		var c = e.GetTarget<Character>();
		if(!c){
			return;
		}

		if(c.intentReceiver.currentIntent != null){
			return;
		}
		if(c.talkingObject.isTalking){
			return;
		}
		if(interactionFinished){
			return;
		}
		// On the first tap, `thisWayDir` is fixed. If the group already agrees, the tapped
		// character's direction becomes "this way" and `lastDir` is set to Thisway. Otherwise
		// "this way" is the opposite of its direction, so the flip below makes it point this way.
		if (lastDir == ThiswayThatwayUtils.PointingDirection.None){
			//first click
			if(CharacterGroupUtils.GroupSharesPointingDir(c.group)){
				thisWayDir = c.pointingState.pointAtDirection;
				lastDir = ThiswayThatwayUtils.PointingDirection.Thisway;
			}
			else{
				thisWayDir = -c.pointingState.pointAtDirection;
			}
		}

		// The tapped character is flipped relative to `thisWayDir`: Thisway becomes Thatway, and
		// Thatway or None becomes Thisway. Example for a first tap on a group that disagrees:
		// `thisWayDir` is minus its direction, `GetDir` gives Thatway, and `iamDir` is Thisway.
		var iamDir = ThiswayThatwayUtils.GetDir(c, thisWayDir) == ThiswayThatwayUtils.PointingDirection.Thisway ? ThiswayThatwayUtils.PointingDirection.Thatway : ThiswayThatwayUtils.PointingDirection.Thisway;
		var vector = ThiswayThatwayUtils.GetVector(iamDir, thisWayDir);
		CharacterPointingStateUtils.SetPointAtDirection(c.pointingState, vector);
		switch (progressState){
		case ProgressState.WaitingForSameDir:
			TalkingObjectUtils.Say(c.talkingObject, ThiswayThatwayUtils.GetText(iamDir, lastDir));
			if(CharacterGroupUtils.GroupSharesPointingDir(c.group)){
				progressState = ProgressState.WaitForAnnoying;
			}
			break;
		case ProgressState.WaitForAnnoying:
			TalkingObjectUtils.Say(c.talkingObject, ThiswayThatwayUtils.GetText(iamDir, lastDir));
			if(!CharacterGroupUtils.GroupSharesPointingDir(c.group)){
				progressState = ProgressState.WaitingForSameDir;
			}
			break;
		case ProgressState.LastIsAnnoying:
			// Only the member flipped in `OnUpdate` ends the game. Its line comes from
			// `alrightthisway` or `alrightthatway`, matching its new direction.
			if(c == lastAnnoyingCharacter){
				var set = iamDir == ThiswayThatwayUtils.PointingDirection.Thisway ? alrightthisway : alrightthatway;
				TalkingObjectUtils.Say(c.talkingObject, set.GetNext());
				interactionFinished = true;
				progressState = ProgressState.Finished;
			}
			else{
				// A tap on anyone else drops the flipped member and puts the game back to waiting
				// for agreement.
				lastAnnoyingCharacter = null;
				TalkingObjectUtils.Say(c.talkingObject, ThiswayThatwayUtils.GetText(iamDir, lastDir));
				progressState = ProgressState.WaitingForSameDir;
			}
			break;
		}
		lastDir = iamDir;
		// This timestamp restarts the `annyoingDelay` wait on every accepted tap.
		lastChangeTime = Time.time;
		lastClicked = c;
	}

}
