using Playables.LineMeshGenerator;

/// <summary>
/// Rebuilds each line mesh from its line every update.
/// </summary>
public class GenerateLineMeshSystem : UpdateSystem
{
    public override void OnUpdate()
    {
        ForEach((GenerateLineMesh obj, GeneratedMeshData data) =>
        {
            LineMeshBuilder.BuildStrip(data, obj.transform, obj.lineObject);
        });
    }
}
