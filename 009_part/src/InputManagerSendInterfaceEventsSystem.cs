/*
 * Reads the InputEventCollection on the InputManager's own GameObject. For each event, it calls
 * the matching ICustomPointer handler on the event's target through ExecuteEvents.Execute, passing
 * the input handle object. The types Out, Over, OutPressed, OutUnpressed, OverPressed,
 * OverUnpressed, Pressed, Up, Down and Click are dispatched. PressedOnObjectOnce, the three grab
 * types and Touch are accepted but sent to no one.
 */
using System;
using UnityEngine.EventSystems;

public class InputManagerSendInterfaceEventsSystem : SimpleSystem<InputManager> {

    /// <summary>
    /// The lambdas read this static field. ExecuteEvents.Execute runs them synchronously, so each
    /// one sees the current event before the next iteration overwrites the field.
    /// </summary>
    private static InputEventData eventData;

    protected override void OnUpdateInstance(InputManager obj) {
        var inputEvents = obj.GetComponent<InputEventCollection>().events;
        foreach (var inputEventData in inputEvents) {
            eventData = inputEventData;
            switch (eventData.type) {

                case InputEventType.Out:
                    // Execute skips a null or inactive target, and one with no enabled component
                    // implementing the interface. The lambdas never use the null event data.
                    ExecuteEvents.Execute<ICustomPointerOutEvent>(eventData.targetObject, null,
                        (obj1, data) => { obj1.OnPointerOut(eventData.inputHandleObject); });
                    break;

                case InputEventType.Over:
                    ExecuteEvents.Execute<ICustomPointerOverEvent>(eventData.targetObject, null,
                        (obj1, data) => { obj1.OnPointerOver(eventData.inputHandleObject); });
                    break;

                case InputEventType.OutUnpressed:
                    ExecuteEvents.Execute<ICustomPointerOutUnpressedEvent>(eventData.targetObject, null,
                        (obj1, data) => { obj1.OnPointerOutUnpressed(eventData.inputHandleObject); });
                    break;
                case InputEventType.OutPressed:
                    ExecuteEvents.Execute<ICustomPointerOutPressedEvent>(eventData.targetObject, null,
                        (obj1, data) => { obj1.OnPointerOutPressed(eventData.inputHandleObject); });
                    break;
                case InputEventType.OverUnpressed:
                    ExecuteEvents.Execute<ICustomPointerOverUnpressedEvent>(eventData.targetObject, null,
                        (obj1, data) => { obj1.OnPointerOverUnpressed(eventData.inputHandleObject); });
                    break;
                case InputEventType.OverPressed:
                    ExecuteEvents.Execute<ICustomPointerOverPressedEvent>(eventData.targetObject, null,
                        (obj1, data) => { obj1.OnPointerOverPressed(eventData.inputHandleObject); });
                    break;

                case InputEventType.Pressed:
                    ExecuteEvents.Execute<ICustomPointerPressEvent>(eventData.targetObject, null,
                        (obj1, data) => { obj1.OnPointerPressed(eventData.inputHandleObject); });
                    break;

                    
                // Aliases land here too, because MouseUp and PointerUp both equal Up.
                case InputEventType.Up:
                    ExecuteEvents.Execute<ICustomPointerUpEvent>(eventData.targetObject, null,
                        (obj1, data) => { obj1.OnPointerUp(eventData.inputHandleObject); });
                    break;

                case InputEventType.Down:
                    ExecuteEvents.Execute<ICustomPointerDownEvent>(eventData.targetObject, null,
                        (obj1, data) => { obj1.OnPointerDown(eventData.inputHandleObject); });
                    break;

                case InputEventType.Click:
                    ExecuteEvents.Execute<ICustomPointerClickEvent>(eventData.targetObject, null,
                        (obj1, data) => { obj1.OnPointerClicked(eventData.inputHandleObject); });
                    break;

                // Dropped without dispatch. SecondaryPressed equals Touch and DragStart equals
                // StartGrab, so they are dropped as well.
                case InputEventType.PressedOnObjectOnce:
                case InputEventType.StartGrab:
                case InputEventType.UpdateGrab:
                case InputEventType.EndGrab:
                case InputEventType.Touch:
                    break;

                // Every declared alias equals a handled member, so only an undeclared numeric
                // value reaches this line. It throws and skips the remaining events of this
                // update.
                default: throw new ArgumentOutOfRangeException(nameof(eventData.type), eventData.type, null);
            }
        }
    }
}
