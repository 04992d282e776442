/*
 * Each update passes the FloatValue of inputObject, or of the object it references, through an
 * AnimationCurve. The result goes to this object's FloatValue and, rounded, to its IntValue.
 */
using UnityEngine;

public class MapValueWithCurve : AutoSystemData<MapValueWithCurve>
{
    public GameObject inputObject;
    public AnimationCurve curve;

    public class Sys : SimpleSystem<MapValueWithCurve>
    {
        protected override void OnUpdateInstance(MapValueWithCurve obj)
        {
            var objRef = GameObjectReferenceUtils.GetObjectOrReference(obj.inputObject);
            // The input object must carry a FloatValue, because an IntValue is not read here.
            var floatValue = objRef.GetComponent<FloatValue>();
            var outFloatValue = obj.curve.Evaluate(floatValue.value);
            var targetFloatValue = obj.GetComponent<FloatValue>();
            if (targetFloatValue)
            {
                targetFloatValue.value = outFloatValue;
            }
            var targetIntValue = obj.GetComponent<IntValue>();
            if (targetIntValue)
            {
                // Mathf.RoundToInt rounds halves to the even integer, so 2.5 becomes 2 and 3.5
                // becomes 4, unlike the truncation in FloatIntValueUtils.SetValue.
                targetIntValue.value = Mathf.RoundToInt(outFloatValue);
            }
        }
    }
}
