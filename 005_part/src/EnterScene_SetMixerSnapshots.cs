/*
 * Blends an audio mixer between two snapshots. The weights are 1 - lerp and lerp, so a lerp of
 * 0.25 gives 0.75 to the first snapshot and 0.25 to the second, reached over transitionTime.
 */
using Playables.SystemFramework;
using UnityEngine;
using UnityEngine.Audio;

public class EnterScene_SetMixerSnapshots : AutoSystemData<EnterScene_SetMixerSnapshots>
{
    public class EnterSceneSys : SimpleSystem<EnterScene_SetMixerSnapshots>
    {
        protected override void OnUpdateInstance(EnterScene_SetMixerSnapshots obj)
        {
            AudioMixerSnapshot[] snapshots = new []{obj.mixerSnapshots1, obj.mixerSnapshots2};
            float[]              weights   = new [] { 1.0f - obj.lerp, obj.lerp };
            
            // The transition is issued on the mixer that owns the first snapshot.
            obj.mixerSnapshots1.audioMixer.TransitionToSnapshots(snapshots, weights, obj.transitionTime);
        }
    }


    public AudioMixerSnapshot mixerSnapshots1;
    public AudioMixerSnapshot mixerSnapshots2;
    /// <summary>
    /// The share given to the second snapshot, with 0 meaning all first and 1 meaning all second.
    /// </summary>
    public float              lerp;
    public float              transitionTime;
}
