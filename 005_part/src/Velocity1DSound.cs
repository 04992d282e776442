/*
 * Drives a looping sound from a one-dimensional physics speed. It normalizes the body's absolute
 * velocity within velocityRange and applies the result to both volume and pitch, so direction
 * makes no difference. When the LoopingSound has no live instance, nothing changes.
 */
using Playables.SystemFramework;
using UnityEngine;

public class Velocity1DSound : AutoSystemData<Velocity1DSound>
{
    public class Sys : SimpleSystem<Velocity1DSound>
    {
        protected override void OnUpdateInstance(Velocity1DSound obj)
        {
            var    sound       = obj.GetComponent<LoopingSound>();
            var    body  = obj.GetComponent<PhysicsBody1D>();
            float  normalized  = FloatRangeUtils.GetNormalizedInRange(obj.velocityRange, Mathf.Abs(body.velocity));
            if (sound.soundInstance)
            {
                sound.soundInstance.normalizedVolume = normalized;
                sound.soundInstance.normalizedPitch  = normalized;
            }
        }
    }

    /// <summary>
    /// The speed span mapped onto the sound's normalized volume and pitch.
    /// </summary>
    public FloatRange velocityRange; 
}
