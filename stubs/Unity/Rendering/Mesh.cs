// Stand-in for the Unity engine, written for this project: a mesh holds real vertex and index
// arrays (one submesh of triangles unless SetIndices says otherwise) and works out its bounds and
// normals; a MeshFilter holds a mesh for a MeshRenderer, which draws nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Vector3[] vertexArray = new Vector3[0];
        private readonly List<int[]> submeshes = new List<int[]> { new int[0] };

        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
        public Vector3[] normals = new Vector3[0];
        public Bounds bounds;
        public bool isDynamic { get; private set; }

        public Vector3[] vertices
        {
            get => (Vector3[])vertexArray.Clone();
            set => vertexArray = (Vector3[])value.Clone();
        }

        public int vertexCount => vertexArray.Length;

        private int subMeshCount
        {
            get => submeshes.Count;
            set
            {
                while (submeshes.Count < value) submeshes.Add(new int[0]);
                if (value < submeshes.Count) submeshes.RemoveRange(value, submeshes.Count - value);
            }
        }

        public int[] triangles
        {
            get => submeshes.SelectMany(s => s).ToArray();
            set
            {
                subMeshCount = 1;
                submeshes[0] = (int[])value.Clone();
            }
        }

        public int[] GetIndices(int submesh) => (int[])submeshes[submesh].Clone();

        public void SetVertices(List<Vector3> inVertices) => vertexArray = inVertices.ToArray();
        /// <summary>
        /// The channel is ignored, so every channel writes the single uv array. In Unity, channels
        /// above 0 fill uv2 and beyond.
        /// </summary>
        public void SetUVs(int channel, List<Vector2> inUVs) => uv = inUVs.ToArray();

        public void SetTriangles(int[] inTriangles, int submesh) => SetIndices(inTriangles, MeshTopology.Triangles, submesh);
        public void SetTriangles(List<int> inTriangles, int submesh) => SetIndices(inTriangles.ToArray(), MeshTopology.Triangles, submesh);

        public void SetIndices(int[] indices, MeshTopology topology, int submesh)
        {
            if (submesh >= subMeshCount) subMeshCount = submesh + 1;
            submeshes[submesh] = (int[])indices.Clone();
        }

        public void RecalculateBounds()
        {
            if (vertexArray.Length == 0)
            {
                bounds = new Bounds();
                return;
            }
            var b = new Bounds(vertexArray[0], Vector3.zero);
            foreach (var v in vertexArray) b.Encapsulate(v);
            bounds = b;
        }

        /// <summary>Each vertex normal is the normalized sum of the face normals of the triangles using it.</summary>
        public void RecalculateNormals()
        {
            var sums = new Vector3[vertexArray.Length];
            var t = triangles;
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                var n = Vector3.Cross(vertexArray[t[i + 1]] - vertexArray[t[i]], vertexArray[t[i + 2]] - vertexArray[t[i]]);
                sums[t[i]] += n;
                sums[t[i + 1]] += n;
                sums[t[i + 2]] += n;
            }
            normals = sums.Select(n => n.normalized).ToArray();
        }

        public void Clear()
        {
            vertexArray = new Vector3[0];
            uv = new Vector2[0];
            colors = new Color[0];
            normals = new Vector3[0];
            submeshes.Clear();
            submeshes.Add(new int[0]);
        }

        public void MarkDynamic() => isDynamic = true;
    }

    public enum MeshTopology
    {
        Triangles = 0,
    }

    public sealed class MeshFilter : Component
    {
        private Mesh meshValue;

        public Mesh sharedMesh
        {
            get => meshValue;
            set => meshValue = value;
        }

        /// <summary>The filter's own mesh, created empty when there is none.</summary>
        public Mesh mesh
        {
            // The stub returns the mesh it holds, even a shared one. Unity's mesh getter gives the
            // filter its own copy of a shared mesh.
            get => meshValue ? meshValue : meshValue = new Mesh();
            set => meshValue = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }
}
