/*
 * Picks points spread evenly by area over a mesh's triangles. The constructor copies the vertices
 * and the first submesh's indices, then Init builds a running total of triangle areas. Each sample
 * draws a number in [0, total) and binary-searches the running totals to choose a triangle, so
 * larger triangles are chosen more often. InTriangle then places a point inside the chosen
 * triangle.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

public class IndexedTrianglesSampler
{
    /// <summary>
    /// Running area sums: _accum[i] is the total area of triangles 0 through i, so it never
    /// decreases and its last entry equals _total; areas 2, 3, 5 give 2, 5, 10.
    /// </summary>
    protected float[] _accum;
    protected float _total;
    private System.Random _rand;

    protected Vector3[] _vertices;
    protected int[] _indices;

    public IndexedTrianglesSampler(Mesh mesh, System.Random rand)
    {
        _vertices = mesh.vertices;
        _indices = mesh.GetIndices(0);
        _rand = rand;

        Init();
    }

    protected void Init()
    {
        var count = _indices.Length / 3;

        _accum = new float[count];

        // The first triangle seeds the running sum outside the loop; an index list with fewer than
        // three entries makes these reads throw.
        int startIndex = _indices[0];
        var e0 = _vertices[_indices[1]] - _vertices[startIndex];
        var e1 = _vertices[_indices[2]] - _vertices[startIndex];

        _accum[0] = CalcTriangleArea(ref e0, ref e1);

        int idx;
        for (int i = 1; i < count; i++)
        {
            idx = i * 3;
            startIndex = _indices[idx];
            e0 = _vertices[_indices[idx + 1]] - _vertices[startIndex];
            e1 = _vertices[_indices[idx + 2]] - _vertices[startIndex];

            _accum[i] = _accum[i - 1] + CalcTriangleArea(ref e0, ref e1);
        }

        _total = _accum[count - 1];
    }

    public static Vector3 InTriangle(System.Random random, ref Vector3 v0, ref Vector3 v1, ref Vector3 v2)
    {
        // The square root on the first draw keeps points uniform over the area instead of bunching
        // them near v0; the three weights are barycentric and sum to 1.
        var r1 = Math.Sqrt(random.NextDouble());
        var r2 = random.NextDouble();
        return 
            (float)(1.0 - r1) * v0 + 
            (float)(r1 * (1 - r2)) * v1 + 
            (float)(r2 * r1) * v2;
    }

    public Vector3[] SampleArray(int count)
    {
        var results = new Vector3[count];

        for (int i = 0; i < count; i++)
        {
            // SampleIndex returns a triangle number; multiplying by 3 gives the position of that
            // triangle's first index.
            var sampleIndex = SampleIndex() * 3;

            results[i] = InTriangle(
                _rand,
                ref _vertices[_indices[sampleIndex]],
                ref _vertices[_indices[sampleIndex + 1]],
                ref _vertices[_indices[sampleIndex + 2]]);
        }

        return results;
    }

    /// <summary>
    /// Half the length of the cross product of two edges from one corner; edges (2,0,0) and (0,3,0)
    /// give a cross of (0,0,6) and an area of 3.
    /// </summary>
    public static float CalcTriangleArea(ref Vector3 e0, ref Vector3 e1)
    {
        float cx = e0.y * e1.z - e0.z * e1.y;
        float cy = e0.z * e1.x - e0.x * e1.z;
        float cz = e0.x * e1.y - e0.y * e1.x;
        return 0.5f * Mathf.Sqrt(cx * cx + cy * cy + cz * cz);
    }

    public int SampleIndex()
    {
        return BinarySearch(_accum, (float)_rand.NextDouble() * _total);
    }

    /// <summary>
    /// Returns the first position whose value is not less than value. With 2, 5, 10 and value 6:
    /// mid 1 holds 5 so min becomes 2, mid 2 holds 10 so max becomes 1, and 2 is returned.
    /// </summary>
    protected static int BinarySearch(float[] array, float value)
    {
        int min = 0;
        int max = array.Length - 1;

        while (min <= max)
        {
            int mid = min + ((max - min) >> 1);
            float v = array[mid];

            if (v == value)
            {
                return mid;
            }
            else if (v < value)
            {
                min = mid + 1;
            }
            else
            {
                max = mid - 1;
            }
        }

        return min;
    }
}
