using Playables.LineMeshGenerator;
using UnityEngine;

/// <summary>
/// Writes changed generated data into its mesh, making the mesh on first use.
/// </summary>
public class GeneratedMeshApplySystem : UpdateSystem
{
    public override void OnUpdate()
    {
        ForEach((GeneratedMeshData data) =>
        {
            if (!data.changed)
                return;
            data.changed = false;
            if (!data.mesh)
                data.mesh = new Mesh { name = data.name };
            data.mesh.Clear();
            data.mesh.SetVertices(data.vertices);
            data.mesh.SetUVs(0, data.uvs);
            data.mesh.SetTriangles(data.triangles, 0);
            data.mesh.RecalculateBounds();
        });
    }
}
