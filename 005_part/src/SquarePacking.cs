using UnityEngine;

/// <summary>
/// Circles packed in a square grid.
/// </summary>
public static class SquarePacking
{
    /// <summary>
    /// Side of the square, in circle radii, that holds count circles: 2 radii per circle along a
    /// side of ceil(sqrt(count)) circles, e.g. 5 circles need a 6-radius side.
    /// </summary>
    public static float GetSideLength(int count)
    {
        return 2 * Mathf.CeilToInt(Mathf.Sqrt(count));
    }
}
