using System.Collections.Generic;
using UnityEngine;

public static class PointsFilter
{
    /// <summary>
    /// Thins the points so that no two kept points are closer than minDistance: the points are
    /// visited in an order drawn from rand, and each is kept when no kept point is near it. A grid
    /// over the bounds, cells minDistance wide, limits the search. Returns the kept indices.
    /// </summary>
    public static List<int> DistanceFilter(Vector3[] points, Vector3 boundsMin, Vector3 boundsMax, float minDistance, System.Random rand)
    {
        var order = new int[points.Length];
        for (var i = 0; i < order.Length; i++)
            order[i] = i;
        for (var i = order.Length - 1; i > 0; i--)
        {
            var j = rand.Next(i + 1);
            (order[i], order[j]) = (order[j], order[i]);
        }

        var cellSize = Mathf.Max(minDistance, 1e-5f);
        var grid = new Dictionary<Vector2Int, List<int>>();
        var accepted = new List<int>();
        foreach (var index in order)
        {
            var p = points[index];
            var cell = new Vector2Int(Mathf.FloorToInt((p.x - boundsMin.x) / cellSize), Mathf.FloorToInt((p.y - boundsMin.y) / cellSize));
            if (HasNeighbour(grid, points, cell, p, minDistance))
                continue;
            if (!grid.TryGetValue(cell, out var list))
                grid[cell] = list = new List<int>();
            list.Add(index);
            accepted.Add(index);
        }
        return accepted;
    }

    static bool HasNeighbour(Dictionary<Vector2Int, List<int>> grid, Vector3[] points, Vector2Int cell, Vector3 p, float minDistance)
    {
        for (var x = -1; x <= 1; x++)
        for (var y = -1; y <= 1; y++)
        {
            if (!grid.TryGetValue(new Vector2Int(cell.x + x, cell.y + y), out var list))
                continue;
            foreach (var other in list)
            {
                if ((points[other] - p).sqrMagnitude < minDistance * minDistance)
                    return true;
            }
        }
        return false;
    }
}
