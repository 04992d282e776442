using Unity.Mathematics;
using UnityEngine;

namespace Playables.LineMeshGenerator
{
    /// <summary>
    /// Builds line meshes from the line data (world positions, tangents, widths), in the
    /// local space of the mesh object. A point's sides lie half its width away along the normal,
    /// tangent x +z, the direction normal offsets move points in.
    /// </summary>
    public static class LineMeshBuilder
    {
        /// <summary>
        /// A strip of two vertices per point and two triangles per segment; u runs along the line
        /// from 0 to 1, v across it.
        /// </summary>
        public static void BuildStrip(GeneratedMeshData data, Transform meshTransform, GameObject lineObject)
        {
            data.Clear();
            if (!GetLine(lineObject, out var positions, out var tangents, out var widths))
                return;

            int count = positions.positions.Length;
            for (int i = 0; i < count; i++)
            {
                var side = Side(tangents.tangents[i]) * widths.widths[i] * 0.5f;
                var p = positions.positions[i];
                data.vertices.Add(ToMesh(meshTransform, p + side));
                data.vertices.Add(ToMesh(meshTransform, p - side));
                float u = count > 1 ? (float)i / (count - 1) : 0f;
                data.uvs.Add(new Vector2(u, 0f));
                data.uvs.Add(new Vector2(u, 1f));
                if (i > 0)
                {
                    int a = 2 * (i - 1);
                    data.triangles.AddRange(new[] { a, a + 2, a + 1, a + 1, a + 2, a + 3 });
                }
            }
        }

        /// <summary>
        /// A half disc closing the line's last point: a fan around the point, its radius half the
        /// last width, bulging forward along the last tangent.
        /// </summary>
        public static void BuildEndCap(GeneratedMeshData data, Transform meshTransform, GameObject lineObject, int segments)
        {
            data.Clear();
            if (!GetLine(lineObject, out var positions, out var tangents, out var widths))
                return;

            int last = positions.positions.Length - 1;
            var centre = positions.positions[last];
            var forward = math.normalizesafe(tangents.tangents[last]);
            var side = Side(forward);
            float radius = widths.widths[last] * 0.5f;

            data.vertices.Add(ToMesh(meshTransform, centre));
            data.uvs.Add(new Vector2(1f, 0.5f));
            for (int i = 0; i <= segments; i++)
            {
                float angle = Mathf.PI * i / segments;
                var offset = (side * math.cos(angle) + forward * math.sin(angle)) * radius;
                data.vertices.Add(ToMesh(meshTransform, centre + offset));
                data.uvs.Add(new Vector2(1f, 0.5f - 0.5f * math.cos(angle)));
                if (i > 0)
                    data.triangles.AddRange(new[] { 0, i + 1, i });
            }
        }

        static bool GetLine(GameObject lineObject, out LinePositions positions, out LineTangents tangents, out LineWidth widths)
        {
            positions = lineObject ? lineObject.GetComponent<LinePositions>() : null;
            tangents = lineObject ? lineObject.GetComponent<LineTangents>() : null;
            widths = lineObject ? lineObject.GetComponent<LineWidth>() : null;
            return positions && tangents && widths && positions.positions.Length > 0
                   && tangents.tangents.Length >= positions.positions.Length && widths.widths.Length >= positions.positions.Length;
        }

        static float3 Side(float3 tangent) => math.normalizesafe(math.cross(tangent, new float3(0, 0, 1)));

        static Vector3 ToMesh(Transform meshTransform, float3 worldPoint)
        {
            return meshTransform.InverseTransformPoint(worldPoint);
        }
    }
}
