/*
 * Delivers each event a handle generated to every InputEventCollection on that event's target
 * object, so targets can read the events addressed to them.
 */
using System.Collections.Generic;

public class CopyEventsFromHandlesToTargetsSystem : SimpleSystem<InputHandleEventGenerator> {
    protected override void OnUpdateInstance(InputHandleEventGenerator obj) {
        var collection = obj.GetComponent<InputEventCollection>();

        foreach (var eventData in collection.events) {
            // Events with no target, or with a destroyed one, are skipped.
            if (!eventData.targetObject) continue;

            eventData.targetObject.GetComponents(receiverCollections);
            foreach (var receiverCollection in receiverCollections) {
                receiverCollection.events.Add(eventData);
            }
        }
    }

    /// <summary>
    /// Reused buffer, because GetComponents refills it for each event and no new list is needed.
    /// </summary>
    private List<InputEventCollection> receiverCollections = new List<InputEventCollection>();
}
