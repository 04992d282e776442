/*
 * On each update, caps this object's IntValue at maxCount; values already at or below it are left
 * alone.
 */
using Playables.SystemFramework;
using UnityEngine;

public class IntValueLimiter : AutoSystemData<IntValueLimiter>
{
    public class Sys : SimpleSystem<IntValueLimiter>
    {
        protected override void OnUpdateInstance(IntValueLimiter obj)
        {
            var value = obj.GetComponent<IntValue>();
            value.value = Mathf.Min(obj.maxCount, value.value);
        }
    }

    /// <summary>
    /// The cap, defaulting to 1.
    /// </summary>
    public int maxCount = 1;
}
