/*
 * Collects each update the characters of a group whose visible position has gone past the end of a
 * range along a direction, for other systems to act on. UpdateSys fills characters and CleanupSys
 * empties it, so readers see entries only when they run between the two.
 */
using System.Collections.Generic;
using UnityEngine;

public class DirectionalCharacterGroupEndReached : AutoSystemData<DirectionalCharacterGroupEndReached>
{
	//Input
	public GameObject directionObject;
	public GameObject groupObject;

	//Output
	private readonly List<Character> m_characters = new List<Character>();
	public List<Character> characters { get { return m_characters; } }
	
	
	//System
	public class UpdateSys : SimpleSystem<DirectionalCharacterGroupEndReached>
	{
		protected override void OnUpdateInstance(DirectionalCharacterGroupEndReached obj)
		{
			CharacterGroup group = obj.groupObject.GetComponent<CharacterGroup>();
			FloatRangeComponent range = obj.directionObject.GetComponent<FloatRangeComponent>();
			Direction2D dir = obj.directionObject.GetComponent<Direction2D>();
			Vector2 lineOrigin = obj.transform.position;
			Vector2 lineDir = dir.direction;
			
			for (int j=0; j<group.groupObjects.Count; j++ )
			{
				Character character = group.groupObjects[j];
				// Progress is measured from this object's position along the Direction2D of
				// directionObject.
				float lineProgress = MathUtils.GetPositionOnLine(lineOrigin, lineDir, character.visiblePosition);
				
				// Without a FloatRangeComponent no character is ever collected.
				if (range && lineProgress > range.range.max)
				{
					// Direction end reached!
					obj.characters.Add(character);
				}
			}
		}
	}
	
	public class CleanupSys : SimpleSystem<DirectionalCharacterGroupEndReached>
	{
		protected override void OnUpdateInstance(DirectionalCharacterGroupEndReached obj)
		{
			obj.characters.Clear();
		}
	}
}
