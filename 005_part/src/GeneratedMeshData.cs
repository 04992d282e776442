using System.Collections.Generic;
using UnityEngine;

namespace Playables.LineMeshGenerator
{
    /// <summary>
    /// A generated mesh on its way to the MeshFilter: the generators fill the lists and set
    /// changed, GeneratedMeshApplySystem writes them into mesh, SetMeshDataToMeshFilterSystem
    /// hands mesh to the MeshFilter.
    /// </summary>
    public class GeneratedMeshData : AutoSystemData<GeneratedMeshData>
    {
        public readonly List<Vector3> vertices = new List<Vector3>();
        public readonly List<Vector2> uvs = new List<Vector2>();
        public readonly List<int> triangles = new List<int>();
        public Mesh mesh;
        public bool changed;

        public void Clear()
        {
            vertices.Clear();
            uvs.Clear();
            triangles.Clear();
            changed = true;
        }
    }
}
