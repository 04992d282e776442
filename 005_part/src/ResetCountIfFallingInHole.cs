/*
 * Sets the paired IntValue to zero on any update where the referenced Hole lists characters in
 * startFallCharacters, so a falling character resets the count.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using Unity.Collections;

/// <summary>
/// Systems
/// </summary>

public class ResetCountIfFallingInHole : AutoSystemData<ResetCountIfFallingInHole> 
{
	public GameObject holeObject;
	
	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			UpdateSystem.ForEach<ResetCountIfFallingInHole, IntValue>((ResetCountIfFallingInHole obj, IntValue intVal) =>
			{
				var hole = obj.holeObject.GetComponent<Hole>();
				
				// A holeObject without a Hole component leaves the count untouched.
				if (!hole)
				{
					return;
				}
				
				if (hole.startFallCharacters.Count > 0)
				{
					intVal.value = 0;
                }
            });
        }
    }
}
