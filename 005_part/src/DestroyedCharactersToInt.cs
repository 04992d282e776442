/*
 * Each update counts the members of the referenced CharacterGroup that are flagged willBeDestroyed
 * and adds that number to the paired IntValue.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using Unity.Collections;

/// <summary>
/// Systems
/// </summary>

public class DestroyedCharactersToInt : AutoSystemData<DestroyedCharactersToInt> 
{
	public GameObject groupObject;
	
	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			UpdateSystem.ForEach<DestroyedCharactersToInt, IntValue>((DestroyedCharactersToInt obj, IntValue intVal) =>
			{
				CharacterGroup group = obj.groupObject.GetComponent<CharacterGroup>();
				
				for (int i = 0; i < group.groupObjects.Count; i++)
				{
					if (group.groupObjects[i].destroyState.willBeDestroyed)
					{
						// The count is added to the value already held rather than replacing it;
						// with three flagged members, the value grows by three per update.
						intVal.value++;
                    }
                }
            });
        }
    }
}
