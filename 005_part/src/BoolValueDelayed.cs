/*
 * Turns the source object's BoolValue true only after it has stayed true for longer than delay
 * seconds. It accumulates frame time while the source is true and starts again at zero whenever it
 * goes false.
 */
using UnityEngine;

public class BoolValueDelayed : AutoSystemData<BoolValueDelayed>
{
    public GameObject sourceObject;
    public float delay = 1.0f;
    private float activeTime;

    public class Sys : SimpleSystem<BoolValueDelayed>
    {
        protected override void OnUpdateInstance(BoolValueDelayed obj)
        {
            BoolValue source = obj.sourceObject.GetComponent<BoolValue>();
            BoolValue result = obj.GetComponent<BoolValue>();
            if (source.isTrue)
            {
                obj.activeTime += Time.deltaTime;
            }
            else
            {
                obj.activeTime = 0;
            }

            // The comparison is strict, so with delay 1 the result turns true on the first update
            // where the accumulated time passes 1.0 seconds.
            result.isTrue = obj.activeTime > obj.delay;
        }
    }
}
