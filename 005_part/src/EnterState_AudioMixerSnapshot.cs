/*
 * When the paired state-machine state reports it was entered, blends the audio mixer to snapshot
 * over transitionTime seconds.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using Unity.Collections;
using UnityEngine.Audio;



/// <summary>
/// Systems
/// </summary>

public class EnterState_AudioMixerSnapshot : AutoSystemData<EnterState_AudioMixerSnapshot> 
{
	public AudioMixerSnapshot snapshot;
	/// <summary>
	/// Length in seconds of the blend passed to TransitionTo; 0.5 by default.
	/// </summary>
	public float transitionTime = 0.5f;

	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			UpdateSystem.ForEach<EnterState_AudioMixerSnapshot, ObjectFSMState>((EnterState_AudioMixerSnapshot obj, ObjectFSMState state) =>
			{
				// Only the entry update starts the blend, so it does not restart on every frame
				// the state stays active.
				if (!state.entered)
				{
					return;
				}
				
				obj.snapshot.TransitionTo(obj.transitionTime);
            });
        }
    }
}
