/*
 * Pulls each collision-enabled character of the target group back toward a circle by adding a
 * force proportional to the gap between its visible and clamped positions.
 */
using UnityEngine;

public class ConstrainedMassShapeCirclePhysicsSystem : SimpleSystem<ConstrainedMassPhysics>
{
	protected override void OnUpdateInstance(ConstrainedMassPhysics obj)
	{
		// Needs a ShapeObjectReference with shapeObject set; only a missing CircleComponent
		// returns early.
		CircleComponent circleComponentShape = obj.GetComponent<ShapeObjectReference>().shapeObject.GetComponent<CircleComponent>();
		if (!circleComponentShape) return;

		CharacterGroup targetGroup = obj.targetGroupObject.GetComponent<CharacterGroup>();
		for (int j = 0; j < targetGroup.groupObjects.Count; j++)
		{
			//Check for all alive characters
			Character character = targetGroup.groupObjects[j];
			if (character.physicsRigidbodyState.collisionEnabled)
			{
				Vector2 visiblePos = character.visiblePosition;//##qd
				Vector2 clampedPosition;
				if (CircleUtils.Clamp(visiblePos, circleComponentShape.circle, out clampedPosition))
				{
					// Example: forceMultiplier 1000 and a clamped point 0.01 away give a force of
					// 10 toward the circle.
					Vector2 force = (clampedPosition - visiblePos) * obj.forceMultiplier;
					CharacterPhysicsRigidbodyStateUtils.AddForce(character.physicsRigidbodyState, force);
				}
			}
		}
	}
}
