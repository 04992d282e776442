/*
 * Clears a handle's grabbed object and returns it to NotGrabbed once its state reads EndGrab, so a
 * later press can start a new grab.
 */
using UnityEngine;

public class ResetGrabbedStateAfterRelease : SimpleSystem<InputHandleGrabState> {
    protected override void OnUpdateInstance(InputHandleGrabState obj) {
        if (obj.grabState != InputGrabState.EndGrab) return;
        obj.grabbedObj = null;
        obj.grabState = InputGrabState.NotGrabbed;
    }
}
