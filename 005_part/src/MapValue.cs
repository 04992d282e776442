/*
 * Each update reads a number from inputObject, remaps it through this object's
 * ValueMappingComponent and writes the result back to this object's FloatValue or IntValue.
 */
using UnityEngine;

public class MapValue : AutoSystemData<MapValue>
{
    public GameObject inputObject;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            UpdateSystem.ForEach<MapValue, ValueMappingComponent>((obj, valueMapping) =>
            {
                var inputValue = FloatIntValueUtils.GetValue(obj.inputObject);
                var outputValue = MappedValueUtil.MapClamped(valueMapping.valueMapping, inputValue);
                FloatIntValueUtils.SetValue(obj.gameObject, outputValue);
            });
        }
    }
}
