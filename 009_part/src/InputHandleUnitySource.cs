/*
 * Links a handle to a Unity input source by id: -1 means the mouse, and other values mean a touch
 * finger id.
 */
using UnityEngine;

public class InputHandleUnitySource : AutoSystemData<InputHandleUnitySource>, IPoolReturnHandler {
    private int _inputId;
    public  int inputId {
        get => _inputId;
        internal set => _inputId = value;
    }

    public void ResetForPooling() {
        // -2 matches neither the mouse nor any finger.
        inputId             = -2;
    }

    public override string ToString() => $"Input {inputId}";
}
