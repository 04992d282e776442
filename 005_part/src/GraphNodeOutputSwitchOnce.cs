/// <summary>
/// Holds a target id and whether the one-time switch has happened.
/// </summary>
public class GraphNodeOutputSwitchOnce : AutoSystemData<GraphNodeOutputSwitchOnce>
{
    public int targetId;
    public bool switched;
}
