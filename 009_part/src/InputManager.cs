/*
 * Central input settings and a registry of handles by id. Its pointer queries (pressed, down, up,
 * current object, position, touched objects) all read the handle whose id was added last to
 * inputHandleIds. When the list is empty they return false, null or zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputManager : AutoSystemData<InputManager> {
    public enum MouseMode {
        Disabled,
        Enabled,
        EnabledWhenPressed
    }

    public Camera           cam;
    /// <summary>
    /// -1 selects every layer. InputManagerUtils.Reset copies this value into currentLayerMask.
    /// </summary>
    public LayerMask        layerMask = -1;
    public InputRaycastMode raycastMode;
    public MouseMode        mouseMode = MouseMode.Enabled;
    public TouchSettings    touchSettings = TouchSettings.Default;
    public bool             enableInput;

    private Plane _inputPlane;
    public  Plane inputPlane {
        get => _inputPlane;
        internal set => _inputPlane = value;
    }

    /// <summary>
    /// Starts at all layers and can change at run time. Reset restores it from layerMask.
    /// </summary>
    private LayerMask _currentLayerMask = -1;
    public  LayerMask currentLayerMask {
        get => _currentLayerMask;
        set => _currentLayerMask = value;
    }

    internal GameObject prefab;
    internal IInstantiator instantiator;

    internal bool    initialized = false;

    /// <summary>
    /// InputManagerUtils.Reset sets this to true.
    /// </summary>
    public bool releaseAll;

    /// <summary>
    /// Order matters, because the last id is the one the pointer queries read.
    /// </summary>
    private readonly List<int> _inputHandleIds = new List<int>();
    public List<int> inputHandleIds => _inputHandleIds;

    /// <summary>
    /// Must hold an entry for every id in inputHandleIds, or lastInputHandle throws
    /// KeyNotFoundException.
    /// </summary>
    private readonly Dictionary<int, GameObject> _inputHandles = new Dictionary<int, GameObject>();
    public Dictionary<int, GameObject> inputHandles => _inputHandles;

    public bool IsPointerPressed {
        get {
            // A destroyed handle object also reads as absent here, so each query returns its
            // default.
            if (!lastInputHandle) return false;
            return lastInputHandle.GetComponent<InputHandlePressedState>().IsPointerPressed;
        }
    }

    public bool IsPointerDown {
        get {
            if (!lastInputHandle) return false;
            return lastInputHandle.GetComponent<InputHandlePressedState>().IsPointerDown;
        }
    }

    public bool IsPointerUp {
        get {
            if (!lastInputHandle) return false;
            return lastInputHandle.GetComponent<InputHandlePressedState>().IsPointerUp;
        }
    }

    public GameObject CurrentPointerObject {
        get {
            if (!lastInputHandle) return null;
            return lastInputHandle.GetComponent<InputHandleSelectionState>().currentPointerObj;
        }
    }

    public Vector3 worldPos {
        get {
            if (!lastInputHandle) return Vector3.zero;
            return lastInputHandle.GetComponent<InputHandlePositionState>().position;
        }
    }

    public List<GameObject> TouchedObjects {
        get {
            // Returns the handle's own list, not a copy, so changes to it affect the handle.
            if (!lastInputHandle) return null;
            return lastInputHandle.GetComponent<InputHandleTouchState>().touchedObjects;
        }
    }

    /// <summary>
    /// Unity's overloaded comparison makes a destroyed handle count as no input.
    /// </summary>
    public bool HasInput => lastInputHandle != null;

    /// <summary>
    /// The handle of the last id.
    /// </summary>
    private GameObject lastInputHandle {
        get {
            if (inputHandleIds.Count <= 0) return null;
            // For example, ids [3, 7] read inputHandles[7].
            return inputHandles[inputHandleIds[inputHandleIds.Count - 1]];
        }
    }
}
