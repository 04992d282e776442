/*
 * Base for input schemes. Each update reads the InputEventCollection from the object named by an
 * InputEventSource, or from the InputManager's object when there is none. It passes each event, in
 * order, to HandleInputEvent, which does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class InputEventSource : AutoSystemData<InputEventSource>
{
    public GameObject eventSourceObject;
}

public class InputScheme : AutoSystemData<InputScheme>
{
    public virtual void OnUpdate()
    {
        var eventSource = GetComponent<InputEventSource>();
        var eventCollection = (eventSource ? eventSource.eventSourceObject : FirstInstance<InputManager>.Object.gameObject).GetComponent<InputEventCollection>();

        for (int index = 0; index < eventCollection.events.Count; index++)
        {
            var e = eventCollection.events[index];
            HandleInputEvent(e);
        }
    }

    protected virtual void HandleInputEvent(InputEventData e)
    {

    }
}

public class InputSchemeSystem : SimpleSystem<InputScheme>
{
    protected override void OnUpdateInstance(InputScheme obj)
    {
        obj.OnUpdate();
    }
}
