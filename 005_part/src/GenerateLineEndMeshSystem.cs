using Playables.LineMeshGenerator;

/// <summary>
/// Rebuilds each line end cap from its line every update.
/// </summary>
public class GenerateLineEndMeshSystem : UpdateSystem
{
    public override void OnUpdate()
    {
        ForEach((GenerateLineEndMesh obj, GeneratedMeshData data) =>
        {
            LineMeshBuilder.BuildEndCap(data, obj.transform, obj.lineObject, obj.segments);
        });
    }
}
