/*
 * Maps the BoolValue on boolObject to one of two floats and writes it into the FloatValue handed
 * to the ForEach callback along with each instance. With the defaults, false gives 0 and true
 * gives 1.
 */
using UnityEngine;

public class GameplayConditionToFloat : AutoSystemData<GameplayConditionToFloat>
{
    public GameObject boolObject;
    public float falseValue;
    public float trueValue = 1;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach<GameplayConditionToFloat, FloatValue>(
                (GameplayConditionToFloat obj, FloatValue floatVal) =>
                {
                    BoolValue sourceBoolValue = obj.boolObject.GetComponent<BoolValue>();
                    floatVal.value = sourceBoolValue.isTrue ? obj.trueValue : obj.falseValue;
                }
            );
        }
    }
}
