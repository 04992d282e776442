/*
 * Holds a handle's grab phase and grabbed object. Only code inside the assembly can set them, and
 * returning to the pool clears both to not grabbed.
 */
using UnityEngine;

public class InputHandleGrabState : AutoSystemData<InputHandleGrabState>, IPoolReturnHandler {
    private InputGrabState _grabState;
    private GameObject     _grabbedObj;

    public InputGrabState grabState {
        get => _grabState;
        internal set => _grabState = value;
    }

    public GameObject grabbedObj {
        get => _grabbedObj;
        internal set => _grabbedObj = value;
    }

    public void ResetForPooling() {
        grabbedObj = null;
        grabState  = InputGrabState.NotGrabbed;
    }
}
