using Playables.LineMeshGenerator;
using UnityEngine;

/// <summary>
/// Makes this object's mesh the strip of a line: lineObject's positions at its widths.
/// </summary>
[RequireComponent(typeof(MeshFilter), typeof(GeneratedMeshData))]
public class GenerateLineMesh : AutoSystemData<GenerateLineMesh>
{
    public GameObject lineObject;
}
