/*
 * Receives OutUnpressed events sent by InputManagerSendInterfaceEventsSystem, along with the input
 * handle object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public interface ICustomPointerOutUnpressedEvent: IEventSystemHandler {
    void OnPointerOutUnpressed(GameObject handle);
}
