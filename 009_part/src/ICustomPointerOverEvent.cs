/*
 * Receives Over events sent by InputManagerSendInterfaceEventsSystem, along with the input handle
 * object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public interface ICustomPointerOverEvent: IEventSystemHandler {
    void OnPointerOver(GameObject handle);
}
