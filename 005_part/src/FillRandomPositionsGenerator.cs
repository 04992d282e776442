/*
 * Fills a list with scattered 2D points inside a rectangle. Generate reads the WorldRectangle and
 * turns it into a two-triangle mesh. It then draws Count points evenly over the mesh's area, thins
 * them with PointsFilter.DistanceFilter, and appends the kept points after mapping them through
 * the generator's transform. One seeded System.Random is shared by the sampler and then the
 * filter, so the order of those two calls affects the values each one draws.
 */
using System;
using System.Linq;
using Unity.Collections;
using UnityEngine;

public class FillRandomPositionsGenerator : MonoBehaviour
{
    public int seed;
    public int Count = 1000;
    public float Distance = 1.6f;
}

public static class FillRandomPositionsGeneratorUtils
{
    public static void Generate(FillRandomPositionsGenerator fillRandomPositionsGenerator, NativeList<Vector2> positions)
    {
        var rectangleReference = fillRandomPositionsGenerator.GetComponent<RectangleReference>();
        // A RectangleReference on the generator redirects the rectangle lookup to its referenced
        // object; without one, the generator's own WorldRectangle is used.
        var rectGameObject = rectangleReference ? rectangleReference.rectangleObject : fillRandomPositionsGenerator.gameObject;
        
        var mesh = GenerateScreenMesh(rectGameObject.GetComponent<WorldRectangle>().rect);

        var rand = new System.Random(fillRandomPositionsGenerator.seed);
        var sampler = new IndexedTrianglesSampler(mesh, rand);

        var resultPositions = sampler.SampleArray(fillRandomPositionsGenerator.Count);

        // The filter returns indices into resultPositions rather than points, so the loop below
        // looks each kept point up by index.
        var accepted = PointsFilter.DistanceFilter(resultPositions, mesh.bounds.min, mesh.bounds.max,
            fillRandomPositionsGenerator.Distance, rand);

        for (var i = 0; i < accepted.Count; i++)
        {
            var acceptContainerIndex = accepted[i];
            var p = resultPositions[acceptContainerIndex];

            // The points are treated as local to the generator and mapped to world space here; the
            // z of the result is dropped when the point is added as a Vector2.
            p = fillRandomPositionsGenerator.transform.TransformPoint(p);
            positions.Add(p);
        }
    }

    /// <summary>
    /// Builds a flat quad at z = 0 with corners bottom-left, top-left, top-right, bottom-right;
    /// triangles (0,1,2) and (0,2,3) split it along one diagonal into two halves of equal area.
    /// </summary>
    private static Mesh GenerateScreenMesh(Rect rect)
    {
        Mesh mesh = new Mesh();

        Vector3[] vertices = new Vector3[4];
        vertices[0] = new Vector3(rect.xMin, rect.yMin);
        vertices[1] = new Vector3(rect.xMin, rect.yMax);
        vertices[2] = new Vector3(rect.xMax, rect.yMax);
        vertices[3] = new Vector3(rect.xMax, rect.yMin);

        Vector2[] uv = new Vector2[4];
        uv[0] = new Vector2(0, 0);
        uv[1] = new Vector2(0, 1);
        uv[2] = new Vector2(1, 1);
        uv[3] = new Vector2(1, 0);

        int[] triangles = new int[6];
        // Triangle 1
        triangles[0] = 0;
        triangles[1] = 1;
        triangles[2] = 2;
        // Triangle 2
        triangles[3] = 0;
        triangles[4] = 2;
        triangles[5] = 3;

        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        // The bounds supply the min and max corners passed to the distance filter.
        mesh.RecalculateBounds();

        return mesh;
    }
}
