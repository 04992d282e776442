/*
 * Each update overwrites the range ends of this object's ValueMappingComponent with numbers read
 * from linked objects. Any link left unset keeps the current value of that end, so the ranges can
 * be mixed between fixed values and values driven by other objects.
 */
using UnityEngine;

public class ValueMappingComponentSource : AutoSystemData<ValueMappingComponentSource>
{
    public GameObject inputMinObject;
    public GameObject inputMaxObject;
    public GameObject outputMinObject;
    public GameObject outputMaxObject;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            UpdateSystem.ForEach<ValueMappingComponentSource, ValueMappingComponent>((obj, valueMapping) => {
                // ValueMapping is a struct, so a ref is used to write into the component's own
                // field instead of into a copy.
                ref var m = ref valueMapping.valueMapping;
                // Input
                ref var inputRange = ref m.inputRange;
                if (obj.inputMinObject)
                {
                    // Values are read through FloatIntValueUtils, so a linked object without a
                    // FloatValue or IntValue sets this end to 0.
                    inputRange.min = FloatIntValueUtils.GetValue(obj.inputMinObject);
                }
                if (obj.inputMaxObject)
                {
                    inputRange.max = FloatIntValueUtils.GetValue(obj.inputMaxObject);
                }
                // Output
                ref var outputRange = ref m.outputRange;
                if (obj.outputMinObject)
                {
                    outputRange.min = FloatIntValueUtils.GetValue(obj.outputMinObject);
                }
                if (obj.outputMaxObject)
                {
                    outputRange.max = FloatIntValueUtils.GetValue(obj.outputMaxObject);
                }
            });
        }

        
    }
}
