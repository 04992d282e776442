/*
 * Keeps the audio output speaker mode equal to the chosen value. AudioSettings.Reset is called
 * only on a mismatch, because a reset reinitialises the audio system.
 */
using UnityEngine;
public class SetSpeakerMode : AutoSystemData<SetSpeakerMode>
{
    public AudioSpeakerMode speakerMode;

    public class Sys : SimpleSystem<SetSpeakerMode>
    {
        protected override void OnUpdateInstance(SetSpeakerMode obj)
        {
            var conf = AudioSettings.GetConfiguration();

            if(conf.speakerMode != obj.speakerMode)
            {
                conf.speakerMode = obj.speakerMode;
                AudioSettings.Reset(conf);
            }
        }
    }
}
