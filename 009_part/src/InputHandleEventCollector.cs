/// <summary>
/// Merges the events of each direct child's InputEventCollection into this object's own collection.
/// The nested system does this work.
/// </summary>
public class InputHandleEventCollector : AutoSystemData<InputHandleEventCollector> {
    public class Sys : SimpleSystem<InputHandleEventCollector> {
        protected override void OnUpdateInstance(InputHandleEventCollector obj) {
            var collection = obj.GetComponent<InputEventCollection>();
            for (int i = 0; i < obj.transform.childCount; i++) {
                var childCollection = obj.transform.GetChild(i).GetComponent<InputEventCollection>();
                // Children without a collection are skipped. Only direct children are read, not
                // deeper descendants.
                if (childCollection) {
                    collection.events.AddRangeNonAlloc(childCollection.events);
                }
            }
        }
    }
}
