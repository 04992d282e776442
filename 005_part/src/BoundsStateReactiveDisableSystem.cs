/// <summary>
/// On disable, clears every in/out flag of the BoundsState.
/// </summary>
public class BoundsStateReactiveDisableSystem : ReactiveDisableSystem<BoundsState>
{
    protected override void OnDisable(BoundsState obj)
    {
        BoundsStateUtils.DisableState(obj);
    }
}
