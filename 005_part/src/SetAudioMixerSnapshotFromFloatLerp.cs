/*
 * Each update cross-fades between two snapshots of one audio mixer. The snapshots are weighted by
 * the paired FloatValue clamped to 0..1, and transitionTime sets the blend length.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using Unity.Collections;
using UnityEngine.Audio;



/// <summary>
/// Systems
/// </summary>

public class SetAudioMixerSnapshotFromFloatLerp : AutoSystemData<SetAudioMixerSnapshotFromFloatLerp> 
{
	public AudioMixerSnapshot snapshot1;
	public AudioMixerSnapshot snapshot2;
	public float transitionTime = 1.0f;

	public class Sys : UpdateSystem
	{
		/// <summary>
		/// Scratch arrays shared by every instance; each iteration overwrites both entries before
		/// the call, so nothing carries over from one instance to the next.
		/// </summary>
		static AudioMixerSnapshot[] snapshots = new AudioMixerSnapshot[2];
		static float[] weights = new float[2];

        public override void OnUpdate()
		{
			UpdateSystem.ForEach<SetAudioMixerSnapshotFromFloatLerp, FloatValue>((SetAudioMixerSnapshotFromFloatLerp obj, FloatValue floatVal) =>
			{
				snapshots[0] = obj.snapshot1;
				snapshots[1] = obj.snapshot2;
                
                // Clamping keeps the weights in 0..1; for example 0.25 gives weights 0.75 and
                // 0.25, and 1.4 gives 0 and 1.
                var t = Mathf.Clamp01(floatVal.value);
                
                weights[0] = (1.0f - t);
                weights[1] = t;
				
				// The blend is issued on the mixer that owns snapshot1, so both snapshots are
				// expected to belong to it.
				obj.snapshot1.audioMixer.TransitionToSnapshots(snapshots, weights, obj.transitionTime);
			});
		}
    }
}
