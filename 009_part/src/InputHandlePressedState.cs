/*
 * Holds a handle's press: the raw new press, the current and previous pressed flags, the press
 * time, and flags for click suppression and the once-per-press event.
 */
using UnityEngine;

public class InputHandlePressedState : AutoSystemData<InputHandlePressedState>, IPoolReturnHandler {
    public bool newPointerPressed;

    private bool _isPointerPressed;

    public bool IsPointerPressed {
        get => _isPointerPressed;
        internal set => _isPointerPressed = value;
    }

    private bool _lastPointerPressed;

    public bool lastPointerPressed {
        get => _lastPointerPressed;
        internal set => _lastPointerPressed = value;
    }

    private float _pointerDownTime;

    public float pointerDownTime {
        get => _pointerDownTime;
        internal set => _pointerDownTime = value;
    }

    internal bool ignoreNextClickEvent;

    /// <summary>
    /// Down and Up are edges. Last false and now true gives Down, and last true and now false gives
    /// Up. Each holds for one update.
    /// </summary>
    public bool IsPointerDown => IsPointerPressed && !lastPointerPressed;
    public bool IsPointerUp   => ! IsPointerPressed && lastPointerPressed;

    internal bool pressedObjectOnceEventSent;

    /// <summary>
    /// Clears only the press flags. pointerDownTime and ignoreNextClickEvent keep their values.
    /// </summary>
    public void ResetForPooling() {
        newPointerPressed        = false;
        IsPointerPressed         = false;
        lastPointerPressed       = false;
        pressedObjectOnceEventSent = false;
    }
}
