/*
 * Vector and angle helpers on Unity.Mathematics float2 values, with all angles in degrees.
 */
using Unity.Mathematics;
using UnityEngine;
using static Unity.Mathematics.math;

public static class mathutils
{
    /// <summary>
    /// Rotates 90 degrees clockwise, so (1,0) becomes (0,-1).
    /// </summary>
    public static float2 normal2d(this float2 vector)
    {
        return new float2
        {
            x = vector.y,
            y = 0f - vector.x
        };
    }

    public static float3 normal2d(float3 vector)
    {
        return new float3(normal2d(vector.xy), 0f);
    }

    /// <summary>
    /// Applies the standard counterclockwise rotation matrix, so rotating (1,0) by 90 gives about
    /// (0,1).
    /// </summary>
    public static float2 rotate(this float2 vector, float angleChangeDeg)
    {
        float a = math.radians(angleChangeDeg);
        float2 result = default;
        float sinA = sin(a);
        float cosA = cos(a);
        result.x = cosA * vector.x - sinA * vector.y;
        result.y = sinA * vector.x + cosA * vector.y;
        return result;
    }

    /// <summary>
    /// atan2 keeps the result within -180..180.
    /// </summary>
    public static float vectorToAngle(this float2 vec)
    {
        return degrees(atan2(vec.y, vec.x));
    }
    
    public static float2 angleToVector(float angle, float magnitude)
    {
        return angleToVector(angle) * magnitude;
    }
    
    public static float2 angleToVector(float angle)
    {
        float a = radians(angle);
        return new float2(cos(a), sin(a));
    }

    /// <summary>
    /// Squared lengths under 1E-05 collapse to zero, and (3,4) with maxLength 2 becomes (1.2,1.6).
    /// </summary>
    public static float2 ClampMagnitude(float2 vector, float maxLength)
    {
        float sqrLength = lengthsq(vector);
        if (sqrLength < 1E-05f)
        {
            return float2.zero;
        }

        if (sqrLength > maxLength * maxLength)
        {
            return vector / sqrt(sqrLength) * maxLength;
        }

        return vector;
    }

    public static float DeltaAngle(float current, float target)
    {
        // fmod keeps the sign of target minus current, so the result lies in (-360,360) before
        // wrapping to ±180; current 10 and target 350 give 340, then -20.
        float delta = fmod(target - current, 360f);
        if (delta > 180d)
        {
            delta -= 360f;
        }
        else if (delta < -180f)
        {
            delta += 360f;
        }

        return delta;
    }
}
