/// <summary>
/// Marker component with no data; it only tags the object.
/// </summary>
public class GraphNodeOutputSwitchLoop : AutoSystemData<GraphNodeOutputSwitchLoop>
{
}
