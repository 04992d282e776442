/*
 * On each update, writes to this object's IntValue how much the source IntValue changed since the
 * previous update. A source going from 7 to 10 writes 3.
 */
using Playables.SystemFramework;
using UnityEngine;

public class IntValueDifference : AutoSystemData<IntValueDifference>
{
    public class Sys : SimpleSystem<IntValueDifference>
    {
        protected override void OnUpdateInstance(IntValueDifference obj)
        {
            IntValue source = obj.sourceObject.GetComponent<IntValue>();
            IntValue target = obj.GetComponent<IntValue>();

            target.value = source.value - obj.lastSourceIntValue;

            obj.lastSourceIntValue = source.value;
        }
    }

    public GameObject sourceObject;
    /// <summary>
    /// Starts at 0, so the first update writes the source's whole value as the difference.
    /// </summary>
    private int       lastSourceIntValue;
}
