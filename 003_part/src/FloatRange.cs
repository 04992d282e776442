/*
 * Holds a serializable pair of float ends and maps values between a range and its 0..1 position
 * using Unity's Mathf interpolation; Map chains GetNormalizedInRange into GetValue, and Hermite
 * eases a clamped factor.
 */
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public struct FloatRange
{
    public float min;

    public float max;

    public FloatRange(float min, float max)
    {
        this.min = min;
        this.max = max;
    }

    public override string ToString()
    {
        return string.Format("{0}: {1}, {2}: {3}", "min", min, "max", max);
    }
}

public static class FloatRangeUtils
{
    /// <summary>
    /// Both ends blend with the same clamped factor, so value 0 gives range1 and 1 gives range2.
    /// </summary>
    public static FloatRange Lerp(FloatRange range1, FloatRange range2, float value)
    {
        return new FloatRange(Mathf.Lerp(range1.min, range2.min, value), Mathf.Lerp(range1.max, range2.max, value));
    }

    public static float GetValueUnclamped(this FloatRange range, float value)
    {
        return Mathf.LerpUnclamped(range.min, range.max, value);
    }

    public static float GetValue(this FloatRange range, float value)
    {
        return Mathf.Lerp(range.min, range.max, value);
    }

    /// <summary>
    /// The result is clamped to 0..1, so with (0,10) the value 15 gives 1.
    /// </summary>
    public static float GetNormalizedInRange(this FloatRange range, float value)
    {
        return Mathf.InverseLerp(range.min, range.max, value);
    }

    public static float GetLength(this FloatRange range)
    {
        return Mathf.Abs(range.max - range.min);
    }

    public static float Max(this FloatRange range)
    {
        return Unity.Mathematics.math.max(range.min, range.max);
    }

    /// <summary>
    /// With input (0,10) and output (100,200), the value 5 maps to 150, and 15 clamps to 200.
    /// </summary>
    public static float Map(FloatRange inputRange, FloatRange outputRange, float posOnDir)
    {
        float normalizedInRange = GetNormalizedInRange(inputRange, posOnDir);
        return GetValue(outputRange, normalizedInRange);
    }

    public static bool IsInRange(FloatRange innerRange, FloatRange outerRange)
    {
        return innerRange.min >= outerRange.min && innerRange.max <= outerRange.max;
    }
}

public class Interpolation
{
    public static float Hermite(float start, float end, float value)
    {
        value = Mathf.Clamp01(value);
        // The smoothstep factor 3t²−2t³ eases both ends, so 0.25 becomes 0.15625.
        return Mathf.Lerp(start, end, value * value * (3f - 2f * value));
    }
}
