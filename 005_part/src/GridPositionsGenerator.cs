using Unity.Collections;
using UnityEngine;

/// <summary>
/// Lays out xCount by yCount positions centred on this transform, with optional jitter.
/// </summary>
public class GridPositionsGenerator : MonoBehaviour
{
    public int xCount;
    public int yCount;

    public float xSpacing;
    public float ySpacing;

    public float xRandomness;
    public float yRandomness;

    internal float characterDiameter = 1.6f;
}

public static class GridPositionsGeneratorUtils
{
    public static void Generate(GridPositionsGenerator gridPositionsGenerator, NativeList<Vector2> positions)
    {
        // A zero or negative count in either direction produces no positions.
        if (gridPositionsGenerator.xCount <= 0 || gridPositionsGenerator.yCount <= 0)
        {
            return;
        }

        var rect = GetRect(gridPositionsGenerator);
        var radius = gridPositionsGenerator.characterDiameter / 2f;
        var inner = new Rect(rect.x + radius, rect.y + radius, rect.width - 2f * radius, rect.height - 2f * radius);

        for (int y = 0; y < gridPositionsGenerator.yCount; y++)
        {
            // Maps the row index to 0..1. With a single row InverseLerp(0,0,0) returns 0, so that
            // row sits on the inner rectangle's bottom edge, which is the centre line.
            var yf = Mathf.InverseLerp(0, gridPositionsGenerator.yCount - 1, y);
            
            for (int x = 0; x < gridPositionsGenerator.xCount; x++)
            {
                var xf = Mathf.InverseLerp(0, gridPositionsGenerator.xCount - 1, x);

                // Jitter is uniform within plus or minus half the randomness and comes from the
                // global UnityEngine.Random, not a seed.
                var pos = Rect.NormalizedToPoint(inner, new Vector2(xf, yf)) +
                          new Vector2(
                              UnityEngine.Random.Range(-gridPositionsGenerator.xRandomness / 2, gridPositionsGenerator.xRandomness / 2),
                              UnityEngine.Random.Range(-gridPositionsGenerator.yRandomness / 2, gridPositionsGenerator.yRandomness / 2));

                pos = gridPositionsGenerator.transform.TransformPoint(pos);

                positions.Add(pos);
            }
        }
    }

    /// <summary>
    /// Width is one diameter plus a diameter-and-spacing per extra column. With 3 columns, diameter
    /// 1.6 and spacing 0.4, width is 5.6. The points sit one radius inside the edges, so they lie 2.0 apart.
    /// </summary>
    public static Rect GetRect(GridPositionsGenerator gridPositionsGenerator)
    {
        var width = gridPositionsGenerator.characterDiameter + (gridPositionsGenerator.xCount - 1) *
            (gridPositionsGenerator.characterDiameter + gridPositionsGenerator.xSpacing);
        var height = gridPositionsGenerator.characterDiameter + (gridPositionsGenerator.yCount - 1) *
            (gridPositionsGenerator.characterDiameter + gridPositionsGenerator.ySpacing);

        return new Rect(-width / 2f, -height / 2f, width, height);
    }
}
