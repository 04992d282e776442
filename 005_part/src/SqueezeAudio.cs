/*
 * Starts a sound for the object at a random point in its clip. Each update then sets the sound's
 * pitch and volume from the speed of the squeeze input's physics body, using two clamped mappings.
 */
using UnityEngine;
public class SqueezeAudio : AutoSystemData<SqueezeAudio>
{
    public SoundDefinition soundDefinition;

    public ValueMapping velocityToPitchMapping = new ValueMapping(0f, 10f, 0f, 1f);
    public ValueMapping velocityToVolumeMapping = new ValueMapping(0f, 10f, 0f, 1f);

    internal SoundInstance instance;

    public class Sys : SimpleSystem<SqueezeAudio>
    {
        protected override void OnUpdateInstance(SqueezeAudio obj)
        {
            // A missing or destroyed instance is replaced by a new one on the next update.
            if (obj.instance == null)
            {
                obj.instance = SoundInstanceUtils.Play(obj.soundDefinition, obj.gameObject, 0f, 1f);
                if (obj.instance)
                {
                    // A random start offset keeps several objects that play the same clip out of
                    // step.
                    obj.instance.audioSource.time = UnityEngine.Random.Range(0f, obj.instance.audioSource.clip.length);
                }
            }

            if (obj.instance)
            {
                var squeezeInput = obj.GetComponent<SqueezeInput>();
                var physicsObject = squeezeInput.physicsSourceObject;
                var body = physicsObject.GetComponent<Rigidbody2D>();
                var velocity = body.velocity.magnitude;

                obj.instance.normalizedPitch = MappedValueUtil.MapClamped(obj.velocityToPitchMapping, velocity);
                obj.instance.normalizedVolume = MappedValueUtil.MapClamped(obj.velocityToVolumeMapping, velocity);
            }
        }
    }
}
