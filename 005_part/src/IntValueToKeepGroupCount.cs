/*
 * Each update copies the IntValue on sourceObject into the targetCount of this object's
 * KeepGroupCount, so a counter decides how many group members are kept.
 */
using UnityEngine;
public class IntValueToKeepGroupCount : AutoSystemData<IntValueToKeepGroupCount>
{
    public GameObject sourceObject;

    public class Sys : SimpleSystem<IntValueToKeepGroupCount>
    {
        protected override void OnUpdateInstance(IntValueToKeepGroupCount obj)
        {
            var intValue = obj.sourceObject.GetComponent<IntValue>();
            var keepGroup = obj.GetComponent<KeepGroupCount>();

            keepGroup.targetCount = intValue.value;
        }
    }
}
