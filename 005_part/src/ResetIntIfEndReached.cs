/*
 * Sets the paired IntValue to zero on any update where the referenced
 * DirectionalCharacterGroupEndReached holds at least one character.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using Unity.Collections;
using UnityEngine.Serialization;

/// <summary>
/// Systems
/// </summary>

public class ResetIntIfEndReached : AutoSystemData<ResetIntIfEndReached> 
{
    /// <summary>
    /// These attributes let values serialized under either listed name load into streamEndObject.
    /// </summary>
    [FormerlySerializedAs("counterObject")]
    [FormerlySerializedAs("turningStreamStateObject")]
	public GameObject streamEndObject;

	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			UpdateSystem.ForEach<ResetIntIfEndReached, IntValue>((ResetIntIfEndReached obj, IntValue intValue) =>
			{
				// The value is set rather than decremented, so any number of characters reaching
				// the end gives 0.
				if (obj.streamEndObject.GetComponent<DirectionalCharacterGroupEndReached>().characters.Count > 0)
				{
					intValue.value = 0;
                }
            });
        }
    }
}
