/*
 * Scalar and angle inverse interpolation, plus 2D helpers that project a point onto a line and
 * measure its position along it.
 */
using UnityEngine;

public static class MathUtils
{
    /// <summary>
    /// Not clamped, so a 0, b 10 and value 15 give 1.5; equal ends give 0 instead of dividing by
    /// zero.
    /// </summary>
    public static float InverseLerpUnclamped(float a, float b, float value)
    {
        if (a != b)
        {
            return (value - a) / (b - a);
        }

        return 0f;
    }

    public static float InverseLerpAngleCCW(float a, float b, float angle)
    {
        float mid = Mathf.LerpAngle(a, b, 0.5f);
        if (mid < a)
        {
            mid += 180f;
        }

        // Measuring from the midpoint puts a and b on either side of zero, so the 0/360 seam does
        // not split the interval before the clamped InverseLerp.
        float fromA = Mathf.DeltaAngle(mid, a);
        float toB = Mathf.DeltaAngle(mid, b);
        float toAngle = Mathf.DeltaAngle(mid, angle);
        return Mathf.InverseLerp(fromA, toB, toAngle);
    }

    public static Vector2 ProjectPointOnLine(Vector2 linePoint, Vector2 lineVecNormalized, Vector2 point)
    {
        float distance = Vector2.Dot(point - linePoint, lineVecNormalized);
        return linePoint + lineVecNormalized * distance;
    }

    /// <summary>
    /// The dot product is scaled by segment length: start (0,0), end (2,0) and test (1,5) give 2,
    /// while the normalized version gives 0.5.
    /// </summary>
    public static float GetPositionOnLineSegment(Vector2 startPoint, Vector2 endPoint, Vector2 testPoint)
    {
        Vector2 lhs = testPoint - startPoint;
        Vector2 rhs = endPoint - startPoint;
        return Vector2.Dot(lhs, rhs);
    }

    public static float GetPositionOnLine(Vector2 lineStart, Vector2 lineDir, Vector2 point)
    {
        return GetPositionOnLineSegment(lineStart, lineStart + lineDir, point);
    }

    public static float GetNormalizedPositionOnLineSegment(Vector2 startPoint, Vector2 endPoint, Vector2 testPoint)
    {
        Vector2 lhs = testPoint - startPoint;
        Vector2 rhs = endPoint - startPoint;
        return Vector2.Dot(lhs, rhs) / Vector2.Dot(rhs, rhs);
    }
}
