/*
 * Moves each character collected as past the end of the direction back by the range's length
 * against the direction, returning it toward the start.
 */
using UnityEngine;

//##qd simple implementation with DirUtils from old framework
public class DirectionalCharacterGroupEndReachedWrap : AutoSystemData<DirectionalCharacterGroupEndReachedWrap>
{
	public class Sys : SimpleSystem<DirectionalCharacterGroupEndReachedWrap>
	{
		protected override void OnUpdateInstance (DirectionalCharacterGroupEndReachedWrap obj)
		{
			//##qd DirUtils
			var endReachedGroup = obj.GetComponent<DirectionalCharacterGroupEndReached>();
			var dir = endReachedGroup.directionObject.GetComponent<Direction2D>();
			var range = endReachedGroup.directionObject.GetComponent<FloatRangeComponent>();
			
			// No FloatRangeComponent means no character is moved.
			if ( range )
			{
				// Example: direction (1,0) and a range length of 10 give an offset of (-10,0).
				var toPos = -dir.direction * FloatRangeUtils.GetLength(range.range);
				
				for (int i=0; i<endReachedGroup.characters.Count; i++ )
				{
					Character character = endReachedGroup.characters[i].GetComponent<Character>();
					//##qd directly move character
					if ( character )
					{
						CharacterPhysicsRigidbodyStateUtils.MoveByOffset(character.physicsRigidbodyState, character.outOfScreen, character.inputObjectState, toPos);
					}
				}
			}
		}
	}
}
