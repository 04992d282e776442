/// <summary>
/// Recomputes each BoundsState's in/out flags once per update.
/// </summary>
public class BoundsStateUpdateSystem : SimpleSystem<BoundsState>
{
    protected override void OnUpdateInstance(BoundsState obj)
    {
        BoundsStateUtils.UpdateState(obj);
    }
}
