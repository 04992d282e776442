using UnityEngine;

public static class AnimationMathUtil
{
    /// <summary>
    /// Turns an offset drawn for the look direction 0 to the given look angle in degrees.
    /// </summary>
    public static Vector2 GetRotatedPixelOffset(Vector2 pixelOffset, float angle)
    {
        return Quaternion.Euler(0f, 0f, angle) * pixelOffset;
    }

    /// <summary>
    /// The game plane is the view plane: a view vector is the same vector on the game plane.
    /// </summary>
    public static Vector2 ViewToGamePlaneVector(Vector2 viewVector)
    {
        return viewVector;
    }

    /// <summary>
    /// Look angle in degrees from one point toward another.
    /// </summary>
    public static float GetLookDirAngle(Vector2 from, Vector2 to)
    {
        return GetLookDirAngle(to - from);
    }

    public static float GetLookDirAngle(Vector2 direction)
    {
        return mathutils.vectorToAngle(direction);
    }
}
