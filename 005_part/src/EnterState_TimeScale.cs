/*
 * On entering the paired state-machine state, sets the global Time.timeScale to timeScale, for
 * example 0 to pause or 1 for normal speed.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using Unity.Collections;
using UnityEngine.Audio;



/// <summary>
/// Systems
/// </summary>

public class EnterState_TimeScale : AutoSystemData<EnterState_TimeScale> 
{
	/// <summary>
	/// Defaults to 0, so an instance left unset freezes scaled time on entry.
	/// </summary>
	public float timeScale;

	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			UpdateSystem.ForEach<EnterState_TimeScale, ObjectFSMState>((EnterState_TimeScale obj, ObjectFSMState state) =>
			{
				if (!state.entered)
				{
					return;
				}

				Time.timeScale = obj.timeScale;
            });
        }
    }
}
