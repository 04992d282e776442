/*
 * On a secondary press over a character, this decides whether it switches between two groups. Each
 * group has a direction object whose position and right vector define a line, and the character's
 * visible position is projected onto both lines. A fast swipe along the line between the
 * projections decides; otherwise the character's position does.
 */
using UnityEngine;
using Unity.Mathematics;

public class Input_StreamMigrate : InputScheme
{
	public GameObject group1Object;
	public GameObject group2Object;
	public GameObject group1DirectionObject;
	public GameObject group2DirectionObject;
	public float swipeInputSpeed = 10;

	protected override void HandleInputEvent(InputEventData e)
	{
		base.HandleInputEvent(e);

		if (e.type != InputEventType.SecondaryPressed)
		{
			return;
		}

		Character character = e.GetTarget<Character>();
		if (!character)
		{
			return;
		}

		// Any character not in group1 is treated as belonging to group2.
		var sourceGroupObject = character.groupItem.groupObject == group1Object ? group1DirectionObject : group2DirectionObject;
		var destinationGroupObject = sourceGroupObject == group1DirectionObject ? group2DirectionObject : group1DirectionObject;

		var projectedPointOnSource = MathUtils.ProjectPointOnLine(sourceGroupObject.transform.position, sourceGroupObject.transform.right, character.visiblePosition);
		var projectedPointOnDestination = MathUtils.ProjectPointOnLine(destinationGroupObject.transform.position, destinationGroupObject.transform.right, character.visiblePosition);

		bool shouldMigrate = false;
		var pointerVelocity = InputHandlePositionUtils.GetSmoothVelocityWithMaxMagnitude(e.inputHandleObject.GetComponent<InputHandlePositionState>(), 5);
		// The unit direction from the character's projection on its own line to its projection on
		// the other line.
		var dir = (projectedPointOnDestination - projectedPointOnSource).normalized;
		var dot = math.dot(pointerVelocity, dir);
		// A fast swipe toward the other line migrates, and a fast swipe away never does; the debug
		// rays only show this in the editor for 0.25 seconds.
		if (math.abs(dot) > swipeInputSpeed)
		{
			if (dot > 0)
			{
				Debug.DrawRay(character.transform.position, dir * dot * 0.1f, Color.red, 0.25f);
				shouldMigrate = true;
			}
			else
			{
				Debug.DrawRay(character.transform.position, dir * dot * 0.1f, Color.green, 0.25f);
			}
		}
		else
		{
			// A slow swipe migrates when the character sits nearer its own group's line; squared
			// distances of 1 versus 4 lead to a migration.
			if ((character.visiblePosition - projectedPointOnSource).sqrMagnitude < (character.visiblePosition - projectedPointOnDestination).sqrMagnitude)
			{
				shouldMigrate = true;
			}
		}

		if (shouldMigrate)
		{
			var newGroupObject = character.groupItem.groupObject == group1Object ? group2Object : group1Object;
			CharacterGroupUtils.ChangeGroupObject(character, newGroupObject);
	
			InputFeedbackAudioUtils.DoFeedback(gameObject, character.transform.position);
		}
	}
}
