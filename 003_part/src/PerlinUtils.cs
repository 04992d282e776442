/*
 * Turns a 2D position into a pseudo-random vector by sampling Perlin noise with swapped
 * coordinates per axis, remapped toward -1..1, and zeroes NaN or huge results.
 */
using UnityEngine;

public static class PerlinUtils
{
    public static Vector2 GetVector2(Vector2 pos)
    {
        float x = Mathf.PerlinNoise(pos.x, pos.y) * 2f - 1f;
        float y = Mathf.PerlinNoise(pos.y, pos.x) * 2f - 1f;
        if (float.IsNaN(x) || Mathf.Abs(x) > 100000000f)
        {
            x = 0f;
        }

        if (float.IsNaN(y) || Mathf.Abs(y) > 100000000f)
        {
            y = 0f;
        }

        return new Vector2(x, y);
    }
}
