/*
 * Receives Up events sent by InputManagerSendInterfaceEventsSystem, along with the input handle
 * object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public interface ICustomPointerUpEvent: IEventSystemHandler {
    void OnPointerUp(GameObject handle);
}
