/*
 * On a tap on an object that passes the optional group filter, the action object is aimed at that
 * target, or at its group, and its Position2D is moved there. The action is requested only when it
 * is idle.
 */
using UnityEngine;

public class Input_StartAction : InputScheme
{
	public GameObject actionObject;
	public bool useGroupAsTarget;

	protected override void HandleInputEvent(InputEventData e)
	{
		base.HandleInputEvent(e);

		if (e.type != InputEventType.Tap)
		{
			return;
		}

		if (!e.targetObject)
		{
			return;
		}
		
		var groupItem = e.targetObject.GetComponent<GroupItem>();
		
		var groupFilter = GetComponent<GroupFilter>();
		// With a filter, taps on objects that carry no GroupItem are ignored.
		if (groupFilter && (!groupItem || groupFilter.groupObject != groupItem.groupObject))
		{
			return;
		}

		var actionTarget = actionObject.GetComponent<ActionTarget>();
		if (actionTarget)
		{
			// The group is used only when the flag is set and the target carries a GroupItem;
			// otherwise the tapped object itself is the target.
			if (useGroupAsTarget && groupItem)
			{
				actionTarget.targetObject = groupItem.groupObject;
			}
			else
			{
				actionTarget.targetObject = e.targetObject;
			}
		}

		var position2D = actionObject.GetComponent<Position2D>();
		if (position2D)
		{
			position2D.position = e.targetObject.transform.position;
		}

		var actionState = actionObject.GetComponent<ActionState>();
		// Target and position are overwritten even when the action is busy, but only an idle
		// action is requested, and only then is the input time stamped.
		if (actionState.state == ActionState.State.Idle)
		{
			actionState.state = ActionState.State.Requested;

			var lastInputTime = GetComponent<LastInputTime>();
			if (lastInputTime)
			{
				lastInputTime.lastInputTime = Time.time;
			}
		}
	}
}
