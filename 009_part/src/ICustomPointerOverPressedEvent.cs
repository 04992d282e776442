/*
 * Receives OverPressed events sent by InputManagerSendInterfaceEventsSystem, along with the input
 * handle object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public interface ICustomPointerOverPressedEvent: IEventSystemHandler {
    void OnPointerOverPressed(GameObject handle);
}
