/*
 * Tracks which object a handle points at now, which it pointed at before, and which it was over
 * when pressed. The pressed event system compares these to produce Out, Over and Click.
 */
using UnityEngine;

public class InputHandleSelectionState : AutoSystemData<InputHandleSelectionState>, IPoolReturnHandler {
    public LayerMask layerMask;

    private GameObject _currentPointerObj;

    public GameObject currentPointerObj {
        get => _currentPointerObj;
        internal set => _currentPointerObj = value;
    }

    private GameObject _lastPointerObj;

    public GameObject lastPointerObj {
        get => _lastPointerObj;
        internal set => _lastPointerObj = value;
    }

    private GameObject _pointerDownObj;

    public GameObject pointerDownObj {
        get => _pointerDownObj;
        internal set => _pointerDownObj = value;
    }

    /// <summary>
    /// Pooling clears all three, so a reused handle starts out over nothing.
    /// </summary>
    public void ResetForPooling() {
        currentPointerObj = null;
        lastPointerObj    = null;
        pointerDownObj    = null;
    }
}
