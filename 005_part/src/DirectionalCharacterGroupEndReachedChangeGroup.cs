/*
 * Moves every character that the DirectionalCharacterGroupEndReached on the same object collected
 * into the CharacterGroup on targetGroupObject.
 */
using UnityEngine;

public class DirectionalCharacterGroupEndReachedChangeGroup : AutoSystemData<DirectionalCharacterGroupEndReachedChangeGroup>
{
	public GameObject targetGroupObject;

	public class Sys : UpdateSystem
	{
		public override void OnUpdate ()
		{
			ForEach<DirectionalCharacterGroupEndReachedChangeGroup, DirectionalCharacterGroupEndReached>
			( (DirectionalCharacterGroupEndReachedChangeGroup obj, DirectionalCharacterGroupEndReached endReached) =>
			  {
				  //##hack##qd
				  CharacterGroup targetGroup = obj.targetGroupObject.GetComponent<CharacterGroup>();

				  // The loop walks the collected list, which is separate from the groups being
				  // changed.
				  for (int i = 0; i < endReached.characters.Count; i++)
				  {
					  Character character = endReached.characters[i];
					  CharacterGroupUtils.ChangeGroup(character, targetGroup);//##qd
				  }
			  }
			);
		}
	}
}
