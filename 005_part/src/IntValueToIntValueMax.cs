/*
 * On each update, copies the source object's IntValue into the maxCount of this object's
 * IntValueLimiter, so the cap follows another counter.
 */
using Playables.SystemFramework;
using UnityEngine;

public class IntValueToIntValueMax : AutoSystemData<IntValueToIntValueMax>
{
    public class Sys : SimpleSystem<IntValueToIntValueMax>
    {
        protected override void OnUpdateInstance(IntValueToIntValueMax obj)
        {
            // Both the source IntValue and the local IntValueLimiter must exist.
            IntValue source = obj.sourceObject.GetComponent<IntValue>();
            var limiter     = obj.GetComponent<IntValueLimiter>();
            limiter.maxCount = source.value;
        }
    }
    

    public GameObject sourceObject;
}
