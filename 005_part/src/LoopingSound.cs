/*
 * Keeps a sound playing on the object. Whenever no instance is held, it starts one with the volume
 * from an optional AudioVolume, defaulting to 1.
 */
using UnityEngine;

public class LoopingSound : AutoSystemData<LoopingSound> {
    public SoundDefinition sound;

    internal SoundInstance soundInstance;

    public class Sys : SimpleSystem<LoopingSound> {
        protected override void OnUpdateInstance(LoopingSound obj) {
            if (obj.soundInstance == null) {
                var audioVolume = obj.GetComponent<AudioVolume>();
                float volume = 1f;
                
                if (audioVolume) {
                    volume = audioVolume.volume;
                }

                obj.soundInstance = SoundInstanceUtils.PlayFollowing(obj.sound, obj.gameObject, volume);
                // Starts at a random point within the clip; a 4 s clip begins anywhere from 0 to 4
                // s.
                if (obj.soundInstance) {
                    obj.soundInstance.audioSource.time = UnityEngine.Random.Range(0f, obj.soundInstance.audioSource.clip.length);
                }
            }
        }
    }
}
