/// <summary>
/// Empties an InputEventCollection's event list whenever OnDisable is called for it.
/// </summary>
public class ReactiveInputEventCollectionCleanupSystem : ReactiveDisableSystem<InputEventCollection> {
    protected override void OnDisable(InputEventCollection obj) {
        obj.events.Clear();
    }
}
