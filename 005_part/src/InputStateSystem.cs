/*
 * Tracks whether the pointer is over, or pressing, any of an object's input handles. The update
 * system reads this object's InputEventCollection and keeps a list of hovered handles from OnOver
 * and OnOut events. After any mouse or over/out event, it recomputes isOver and isPressed from
 * that list. The disable systems reset the flags, and one also empties the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputState : AutoSystemData<InputState>
{
    public bool isOver;
    public bool isPressed;

    /// <summary>
    /// Each hovered handle is held once, because OnOver skips handles already listed.
    /// </summary>
    internal List<GameObject> overHandles = new List<GameObject>();
}

public class InputStateReactiveSys : ReactiveDisableSystem<InputState>
{
    protected override void OnDisable(InputState obj)
    {
        obj.isOver = false;
        obj.isPressed = false;
    }
}

public class InputStateReactiveSystem : ReactiveDisableSystem<InputState>
{
    protected override void OnDisable(InputState obj)
    {
        obj.isOver = false;
        obj.isPressed = false;
        obj.overHandles.Clear();
    }
}

public class InputStateUpdateSystem : SimpleSystem<InputState>
{
    protected override void OnUpdateInstance(InputState obj)
    {
        var eventCollection = obj.GetComponent<InputEventCollection>();
        // Any of the four handled event types sets this; other event types leave both flags as
        // they were.
        bool allChecked = false;
        foreach (var inputEventData in eventCollection.events)
        {
            switch (inputEventData.type)
            {
                case InputEventType.MouseUp:
                    allChecked = true;
                    break;
                case InputEventType.MouseDown:
                    allChecked = true;
                    break;
                case InputEventType.OnOver:
                    {
                        if (!obj.overHandles.Contains(inputEventData.inputHandleObject))
                        {
                            obj.overHandles.Add(inputEventData.inputHandleObject);
                        }
                        allChecked = true;
                    }
                    break;
                case InputEventType.OnOut:
                    {
                        if (obj.overHandles.Contains(inputEventData.inputHandleObject))
                        {
                            obj.overHandles.Remove(inputEventData.inputHandleObject);
                        }
                        allChecked = true;
                    }
                    break;
            }
        }

        // isPressed is true only if at least one hovered handle reports its pointer pressed; a
        // press on a handle that is not hovered does not count.
        if (allChecked)
        {
            obj.isOver = obj.overHandles.Count > 0;
            obj.isPressed = false;
            for (int index = 0; index < obj.overHandles.Count; index++)
            {
                var inputHandleObject = obj.overHandles[index];
                if (inputHandleObject.GetComponent<InputHandlePressedState>().IsPointerPressed)
                {
                    obj.isPressed = true;
                    break;
                }
            }
        }
    }
}
