/*
 * Receives Down events sent by InputManagerSendInterfaceEventsSystem, along with the input handle
 * object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public interface ICustomPointerDownEvent: IEventSystemHandler {
    void OnPointerDown(GameObject handle);
}
