/*
 * Each update, copies a FloatValue from a separate source object into the TimeCounter interval on
 * this object, so another value drives the tick rate. TimeCounter raises any interval below 0.01
 * to 0.01.
 */
using UnityEngine;

public class FloatValueToTimeCounterInterval : AutoSystemData<FloatValueToTimeCounterInterval>
{
    public GameObject sourceObject;

    public class Sys : SimpleSystem<FloatValueToTimeCounterInterval>
    {
        protected override void OnUpdateInstance(FloatValueToTimeCounterInterval obj)
        {
            var timeCounter = obj.GetComponent<TimeCounter>();
            var floatValue = obj.sourceObject.GetComponent<FloatValue>();
            timeCounter.tickInterval = floatValue.value;
        }
    }
}
