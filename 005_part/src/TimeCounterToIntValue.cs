/*
 * Copies the tick count of the TimeCounter on the same object into that object's IntValue every
 * update.
 */
using UnityEngine;

public class TimeCounterToIntValue : AutoSystemData<TimeCounterToIntValue>
{
    public class Sys : SimpleSystem<TimeCounterToIntValue>
    {
        protected override void OnUpdateInstance(TimeCounterToIntValue obj)
        {
            var intValue = obj.GetComponent<IntValue>();
            var timeCounter = obj.GetComponent<TimeCounter>();
            intValue.value = timeCounter.tick;
        }
    }
}
