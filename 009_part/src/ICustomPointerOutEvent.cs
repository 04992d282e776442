/*
 * Receives Out events sent by InputManagerSendInterfaceEventsSystem, along with the input handle
 * object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public interface ICustomPointerOutEvent: IEventSystemHandler {
    void OnPointerOut(GameObject handle);
}
