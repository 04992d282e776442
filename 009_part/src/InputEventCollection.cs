/*
 * Defines one input event, made of its type, its target and the handle that raised it, and a
 * per-object list of such events that is emptied when returned to a pool.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct InputEventData {
    public InputEventType type;
    public GameObject     targetObject;

    public GameObject inputHandleObject;

    public T GetTarget<T>() where T : Component {
        // Returns null when there is no target, including a destroyed one.
        if (!targetObject) return null;
        return targetObject.GetComponent<T>();
    }
}

public class InputEventCollection : AutoSystemData<InputEventCollection>, IPoolReturnHandler {
    private readonly List<InputEventData> _events = new List<InputEventData>();
    public           List<InputEventData> events => _events;

    public void ResetForPooling() => events.Clear();
}
