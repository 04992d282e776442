/*
 * For each character collected as past the end of the direction, removes it from its group, if
 * any, and marks its object for destruction instead of destroying it at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class DirectionalCharacterGroupEndReachedDestroy : AutoSystemData<DirectionalCharacterGroupEndReachedDestroy>
{
	public class Sys : UpdateSystem
	{
		public override void OnUpdate ()
		{
			ForEach<DirectionalCharacterGroupEndReachedDestroy, DirectionalCharacterGroupEndReached>
				( (DirectionalCharacterGroupEndReachedDestroy obj, DirectionalCharacterGroupEndReached endReachedGroup)=>
				{
					for (int i=0; i<endReachedGroup.characters.Count; i++ )
					{
						// Entries without a Character component are skipped.
						Character character = endReachedGroup.characters[i].GetComponent<Character>();
						if ( character )
						{
							if ( character.group )
							{
								CharacterGroupUtils.Remove(character.group, character);
							}
							
							DestroyStateUtils.MarkForDestroy(character.gameObject);
						}
					}
				}
			);
		}
	}
}
