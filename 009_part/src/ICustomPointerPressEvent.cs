/*
 * Receives Pressed events sent by InputManagerSendInterfaceEventsSystem, along with the input
 * handle object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public interface ICustomPointerPressEvent: IEventSystemHandler {
    void OnPointerPressed(GameObject handle);
}
