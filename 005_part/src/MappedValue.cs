/*
 * Describes a linear remap from an input range to an output range and applies it by going through
 * a normalized value between the two.
 */
using System;
using UnityEngine;

[Serializable]
public struct ValueMapping
{
    public FloatRange inputRange;
    public FloatRange outputRange;

    public ValueMapping(float inStart, float inEnd, float outStart, float outEnd)
    {
        inputRange.min = inStart;
        inputRange.max = inEnd;

        outputRange.min = outStart;
        outputRange.max = outEnd;

    }
}

public class ValueMappingComponent : AutoSystemData<ValueMappingComponent>
{
    /// <summary>
    /// The default maps 0..1 onto 0..1, which leaves values unchanged.
    /// </summary>
    public ValueMapping valueMapping = new ValueMapping(0, 1, 0, 1);
}

public static class MappedValueUtil
{
    /// <summary>
    /// The value is normalized in the input range and then placed at that fraction of the output
    /// range; for example, input 0..10, output 100..200 and value 5 give t = 0.5 and the result
    /// 150.
    /// </summary>
    public static float MapClamped(ValueMapping valueMapping, float value)
    {
        float t = FloatRangeUtils.GetNormalizedInRange(valueMapping.inputRange, value);
        return FloatRangeUtils.GetValue(valueMapping.outputRange, t);
    }
}
