/*
 * Sets a uniform local scale each update to baseScale plus a sine of frequency cycles per second.
 * Unscaled time keeps it moving when the time scale is zero.
 */
using UnityEngine;


public class PulsateScale : AutoSystemData<PulsateScale>
{
    public float frequency = 2;
    public float baseScale = 1;
    public float amplitude = 0.01f;

    public class Sys : SimpleSystem<PulsateScale>
    {
        protected override void OnUpdateInstance(PulsateScale obj)
        {
            // The defaults give two cycles per second between 0.99 and 1.01.
            var offset = Mathf.Sin(Time.unscaledTime * Mathf.PI * 2 * obj.frequency) * obj.amplitude;
            
            obj.transform.localScale = (obj.baseScale + offset) * Vector3.one;
        }
    }

    public class ReactiveSys : ReactiveDisableSystem<PulsateScale>
    {
        protected override void OnDisable(PulsateScale obj)
        {
            obj.transform.localScale = Vector2.one;
        }
    }
}
