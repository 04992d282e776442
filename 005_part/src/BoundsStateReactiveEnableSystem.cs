/// <summary>
/// On enable, caches the object's WorldRectangle once, then resets the in/out state without edges.
/// </summary>
public class BoundsStateReactiveEnableSystem : ReactiveEnableSystem<BoundsState>
{
    protected override void OnEnable(BoundsState obj)
    {
        if (obj.cachedWorldBounds == null)
        {
            obj.cachedWorldBounds = obj.GetComponent<WorldRectangle>();
        }
        
        BoundsStateUtils.ResetState(obj);
    }
}
