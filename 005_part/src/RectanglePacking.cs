using UnityEngine;

/// <summary>
/// Circles packed in a rectangle.
/// </summary>
public static class RectanglePacking
{
    /// <summary>
    /// How many circles of radius fit in width x height with triangular (hexagonal) packing,
    /// estimated from the area: each circle takes 2 * sqrt(3) * radius^2 of it.
    /// </summary>
    public static float GetTriangularPackingEstimatedCount(float width, float height, float radius)
    {
        return width * height / (2f * Mathf.Sqrt(3f) * radius * radius);
    }
}
