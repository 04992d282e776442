/*
 * Narrows a BoolValue each update: it stays true only if it already was and the referenced
 * TurningStreamState is in its Interactive state.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using Unity.Collections;

/// <summary>
/// Systems
/// </summary>

public class Condition_IsTurningStreamInteractive : AutoSystemData<Condition_IsTurningStreamInteractive> 
{
	public GameObject turningStreamState;

	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			UpdateSystem.ForEach<Condition_IsTurningStreamInteractive, BoolValue>(
				(Condition_IsTurningStreamInteractive obj, BoolValue boolVal) =>
				{
					// The AND means this condition can only clear the flag and never set it, so a
					// false value stays false.
					boolVal.isTrue = boolVal.isTrue & 
						obj.turningStreamState.GetComponent<TurningStreamState>().state == TurningStreamState.State.Interactive;
				});
		}
    }
}
