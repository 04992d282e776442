/// <summary>
/// Result of the latest inside test of this object's position against its shape.
/// </summary>
public class GeometryShapeState : AutoSystemData<GeometryShapeState>
{
    public bool isInside;
}
