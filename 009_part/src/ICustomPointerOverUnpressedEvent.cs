/*
 * Receives OverUnpressed events sent by InputManagerSendInterfaceEventsSystem, along with the
 * input handle object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public interface ICustomPointerOverUnpressedEvent: IEventSystemHandler {
    void OnPointerOverUnpressed(GameObject handle);
}
