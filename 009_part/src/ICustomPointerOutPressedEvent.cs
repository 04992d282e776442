/*
 * Receives OutPressed events sent by InputManagerSendInterfaceEventsSystem, along with the input
 * handle object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public interface ICustomPointerOutPressedEvent: IEventSystemHandler {
    void OnPointerOutPressed(GameObject handle);
}
