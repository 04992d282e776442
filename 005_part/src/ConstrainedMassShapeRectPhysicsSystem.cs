/*
 * Pushes each collision-enabled character of the target group back toward a rectangle, with a
 * force on each axis proportional to how far its visible position lies past a side.
 */
using UnityEngine;

public class ConstrainedMassShapeRectPhysicsSystem : SimpleSystem<ConstrainedMassPhysics>
{
	protected override void OnUpdateInstance(ConstrainedMassPhysics obj)
	{
		WorldRectangle shapeRect = obj.GetComponent<ShapeObjectReference>().shapeObject.GetComponent<WorldRectangle>();
		if (!shapeRect) return;
		
		CharacterGroup targetGroup = obj.targetGroupObject.GetComponent<CharacterGroup>();
		for (int j=0; j<targetGroup.groupObjects.Count; j++ )
		{
			//Check for all alive characters
			Character character = targetGroup.groupObjects[j];
			
			if ( character.physicsRigidbodyState.collisionEnabled )
			{
				Vector2 visiblePos = character.visiblePosition;
				// Example: xMax 5, x 5.2 and multiplier 1000 give dist 0.2 and a force of 200 to
				// the left.
				if (visiblePos.x > shapeRect.rect.xMax)
				{
					float dist = character.visiblePosition.x - shapeRect.rect.xMax;
					Vector2 force = Vector2.left * dist * obj.forceMultiplier;
					CharacterPhysicsRigidbodyStateUtils.AddForce(character.physicsRigidbodyState, force);
				}
				if (visiblePos.x < shapeRect.rect.xMin)
				{
					// Here dist is negative, so Vector2.left times it points right: x -0.1 past
					// xMin 0 gives a force of 100 rightward.
					float dist = character.visiblePosition.x - shapeRect.rect.xMin;
					Vector2 force = Vector2.left * dist * obj.forceMultiplier;
					CharacterPhysicsRigidbodyStateUtils.AddForce(character.physicsRigidbodyState, force);
				}
				if (visiblePos.y < shapeRect.rect.yMin)
				{
					// Same sign rule on y: below yMin the negative dist turns Vector2.down into an
					// upward push.
					float dist = character.visiblePosition.y - shapeRect.rect.yMin;
					Vector2 force = Vector2.down * dist * obj.forceMultiplier;
					CharacterPhysicsRigidbodyStateUtils.AddForce(character.physicsRigidbodyState, force);
				}
				if (visiblePos.y > shapeRect.rect.yMax)
				{
					float dist = character.visiblePosition.y - shapeRect.rect.yMax;
					Vector2 force = Vector2.down * dist * obj.forceMultiplier;
					CharacterPhysicsRigidbodyStateUtils.AddForce(character.physicsRigidbodyState, force);
				}
			}
		}
	}
}
