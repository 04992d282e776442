/// <summary>
/// Chosen line indices into the node's open lists; -1 means none.
/// </summary>
public class GraphSwitcher : AutoSystemData<GraphSwitcher>
{
    public int nextInput;
    public int nextOutput;
}
