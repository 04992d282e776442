/*
 * Reads and writes one number on an object that holds a FloatValue, an IntValue or both.
 */
using UnityEngine;

internal static class FloatIntValueUtils
{
    /// <summary>
    /// FloatValue wins when both are present, and an object with neither reads as 0.
    /// </summary>
    public static float GetValue(GameObject obj)
    {
        var floatValue = obj.GetComponent<FloatValue>();
        if (floatValue)
        {
            return floatValue.value;
        }
        var intValue = obj.GetComponent<IntValue>();
        if (intValue)
        {
            return intValue.value;
        }
        return 0;
    }

    /// <summary>
    /// Writes to each component that is present; the int cast truncates toward zero, so 2.7 becomes
    /// 2 and -2.7 becomes -2.
    /// </summary>
    public static void SetValue(GameObject obj, float value)
    {
        var floatValue = obj.GetComponent<FloatValue>();
        if (floatValue)
        {
            floatValue.value = value;
        }
        var intValue = obj.GetComponent<IntValue>();
        if (intValue)
        {
            intValue.value = (int)value;
        }
    }
}
