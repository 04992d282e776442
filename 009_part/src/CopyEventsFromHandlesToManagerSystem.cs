/// <summary>
/// Appends the events of every handle in the manager's dictionary to the manager's own event
/// collection, so the manager holds the events of all its handles together.
/// </summary>
public class CopyEventsFromHandlesToManagerSystem : SimpleSystem<InputManager> {
    protected override void OnUpdateInstance(InputManager obj) {
        var collection = obj.GetComponent<InputEventCollection>();
        foreach (var kvp in obj.inputHandles) {
            var handle = kvp.Value;
            var handleCollection = handle.GetComponent<InputEventCollection>();
            collection.events.AddRangeNonAlloc(handleCollection.events);
        }
    }
}
