/// <summary>
/// When a grabbable is disabled, drops all handles holding it and marks it not grabbed.
/// </summary>
public class ReactiveCleanupReleasedGrabbablesSystem : ReactiveDisableSystem<Grabbable> {
    protected override void OnDisable(Grabbable obj) {
        obj.grabbingHandles.Clear();
        obj.isGrabbed = false;
    }
}
