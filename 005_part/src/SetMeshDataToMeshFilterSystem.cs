using Playables.LineMeshGenerator;
using UnityEngine;

/// <summary>
/// Shows each generated mesh through the MeshFilter beside it.
/// </summary>
public class SetMeshDataToMeshFilterSystem : UpdateSystem
{
    public override void OnUpdate()
    {
        ForEach((GeneratedMeshData data, MeshFilter meshFilter) =>
        {
            if (data.mesh && meshFilter.sharedMesh != data.mesh)
                meshFilter.sharedMesh = data.mesh;
        });
    }
}
