/*
 * Receives Click events sent by InputManagerSendInterfaceEventsSystem, along with the input handle
 * object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public interface ICustomPointerClickEvent: IEventSystemHandler {
    void OnPointerClicked(GameObject handle);
}
