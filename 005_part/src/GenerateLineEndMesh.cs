using Playables.LineMeshGenerator;
using UnityEngine;

/// <summary>
/// Makes this object's mesh the rounded cap of a line's end.
/// </summary>
[RequireComponent(typeof(MeshFilter), typeof(GeneratedMeshData))]
public class GenerateLineEndMesh : AutoSystemData<GenerateLineEndMesh>
{
    public GameObject lineObject;
    public int segments = 8;
}
