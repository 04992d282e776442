/*
 * Switches the audio mixer to one snapshot. Each instance with an assigned snapshot transitions to
 * it over transitionTime; unassigned instances do nothing.
 */
using Playables.SystemFramework;
using UnityEngine;
using UnityEngine.Audio;

public class EnterScene_SetMixerSnapshot : AutoSystemData<EnterScene_SetMixerSnapshot>
{
    public class EnterSceneSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((EnterScene_SetMixerSnapshot obj) =>
            {
                if (obj.mixerSnapshot != null)
                {
                    obj.mixerSnapshot.TransitionTo(obj.transitionTime);
                }
            });
        }
    }

    public AudioMixerSnapshot mixerSnapshot;
    /// <summary>
    /// The fade length passed to TransitionTo, defaulting to 0.3.
    /// </summary>
    public float transitionTime = 0.3f;
}
