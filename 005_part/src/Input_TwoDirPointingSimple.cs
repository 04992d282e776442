/*
 * Runs a simpler version of the tap game: each tap reverses the tapped character's pointing and
 * makes it say a line based on its own and the previous direction. Once a tap leaves the whole
 * group agreeing, further taps are ignored. `OnUpdate` then sets `FinishedState` when no group
 * member is still talking.
 */
using UnityEngine;

public class Input_TwoDirPointingSimple : InputScheme {
	private Vector2 thisWayDir = Vector2.right;
	private ThiswayThatwayUtils.PointingDirection lastDir;
	private bool interactionFinished;
	Character lastClicked;

	protected override void HandleInputEvent(InputEventData e){
		base.HandleInputEvent(e);
		if(interactionFinished){
			return;
		}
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
		// The flip happens before the direction is classified, so both the first-tap setup and
		// `GetDir` see the new direction.
		var ndir = -c.pointingState.pointAtDirection;
		CharacterPointingStateUtils.SetPointAtDirection(c.pointingState, ndir);
		ThiswayThatwayUtils.PointingDirection iamDir;
		// On the first tap, "this way" becomes the character's new direction. It is then compared
		// with `None`, which gives the "talk_thisway" line.
		if (lastDir == ThiswayThatwayUtils.PointingDirection.None){
			//first click
			thisWayDir = c.pointingState.pointAtDirection;
			iamDir = ThiswayThatwayUtils.PointingDirection.Thisway;
		}
		else{
			iamDir = ThiswayThatwayUtils.GetDir(c, thisWayDir);
		}
		var thisway = ThiswayThatwayUtils.GetText(iamDir, lastDir);
		TalkingObjectUtils.Say(c.talkingObject, thisway);
		lastDir = iamDir;
		lastClicked = c;
		// Agreement is checked after the flip, so the tap that brings the group into line is the
		// last one accepted.
		if(CharacterGroupUtils.GroupSharesPointingDir(c.group)){
			interactionFinished = true;
		}
	}

	public override void OnUpdate(){
		base.OnUpdate();
		if(interactionFinished && lastClicked){
			var allstopped = lastClicked.group.groupObjects.All(character => !character.talkingObject.isTalking);
			if(allstopped){
				GetComponent<FinishedState>().isFinished = true;
			}
		}
	}
}
