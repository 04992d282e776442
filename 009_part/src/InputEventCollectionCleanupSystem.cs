/// <summary>
/// Empties every event collection, so events from one update don't carry into the next.
/// </summary>
public class InputEventCollectionCleanupSystem : SimpleSystem<InputEventCollection> {
    protected override void OnUpdateInstance(InputEventCollection obj) {
        obj.events.Clear();
    }
}
