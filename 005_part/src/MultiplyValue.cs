/*
 * Each update multiplies the numbers on two objects and writes the product to this object's
 * FloatValue or IntValue.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class MultiplyValue : AutoSystemData<MultiplyValue>
{
    /// <summary>
    /// FormerlySerializedAs lets data saved under the old field names load into these fields.
    /// </summary>
    [FormerlySerializedAs("floatObject1")]
    public GameObject valueObject1;
    [FormerlySerializedAs("floatObject2")]
    public GameObject valueObject2; 

    public class Sys : SimpleSystem<MultiplyValue>
    {
        protected override void OnUpdateInstance(MultiplyValue obj)
        {
            // An object with neither value component reads as 0, which makes the product 0.
            var value1 = FloatIntValueUtils.GetValue(obj.valueObject1);
            var value2 = FloatIntValueUtils.GetValue(obj.valueObject2);
            FloatIntValueUtils.SetValue(obj.gameObject, value1 * value2);
        }
    }
}
