/*
 * On its first update for an InputManager, builds an inactive handle template carrying every
 * per-handle state component and fills a pool with five instances. Every update after that decides
 * which handles should exist. Handles are keyed by input id: -1 for the mouse and the fingerId for
 * touches. They are created immediately but only flagged willBeDestroyed here, and
 * InputManagerDestroyHandlesSystem later removes the flagged ones. Finally it copies the manager's
 * camera, plane, layer mask and touch settings into every handle.
 */
using UnityEngine;

public class InputManagerCreateHandlesSystem : SimpleSystem<InputManager> {
    protected override void OnUpdateInstance(InputManager obj) {
        if (obj.initialized == false) {
            // Camera.main is read only during initialization and only when no camera was assigned.
            if (obj.cam == null) {
                obj.cam = Camera.main;
            }

            //create prefab
            obj.prefab = new GameObject("Input Handle prefab");
            obj.prefab.transform.SetParent(obj.transform);
            obj.prefab.AddComponent<InputHandlePressedState>();
            obj.prefab.AddComponent<InputHandlePositionState>();
            obj.prefab.AddComponent<InputEventCollection>();
            obj.prefab.AddComponent<InputHandleUnitySource>();
            obj.prefab.AddComponent<InputHandleRaycastState>();
            obj.prefab.AddComponent<InputHandleUIState>();
            obj.prefab.AddComponent<InputHandleTouchState>();
            obj.prefab.AddComponent<InputHandleGrabState>();
            obj.prefab.AddComponent<InputHandleInstanceState>();
            obj.prefab.AddComponent<InputHandleSelectionState>();
            obj.prefab.AddComponent<InputHandleEventGenerator>();
            obj.prefab.SetActive(false);

            //create pool
            var pool = new GameObject("Pool");
            pool.transform.SetParent(obj.transform);
            var instantiator = new GameObjectPoolInstantiator {
                containerTransform = pool.transform,
                prefab = obj.prefab,
                objectName = "Input Handle"
            };
            instantiator.FillPool(5);
            obj.instantiator = instantiator;

            obj.initialized = true;
        }

        // Rebuilt every update, so the plane follows the manager's rotation. Its normal is the
        // manager's forward, and it always passes through the world origin.
        obj.inputPlane = new Plane(obj.transform.forward, new Vector3(0, 0, 0));

        // Disabling input or setting releaseAll flags every handle. releaseAll is a one-shot
        // request and is reset here, but enableInput is not.
        if (obj.enableInput == false || obj.releaseAll) {
            foreach (int id in obj.inputHandleIds) {
                ReleaseInputIfExists(obj, id);
            }

            obj.releaseAll = false;
        }
        else if (Input.touchSupported && !Input.mousePresent) {
            //release mouse input if needed
            ReleaseInputIfExists(obj, -1);

            // On touch-only devices each current finger gets a handle. This branch flags no handle
            // of a lifted finger.
            for (int i = 0; i < Input.touchCount; i++) {
                var touch = Input.GetTouch(i);
                CreateInputIfNeeded(obj, touch.fingerId);
            }
        }
        else if (obj.mouseMode == InputManager.MouseMode.Enabled
                 || (obj.mouseMode == InputManager.MouseMode.EnabledWhenPressed && Input.GetMouseButton(0))) {
            // The mouse handle is wanted while mouseMode is Enabled, or EnabledWhenPressed with
            // the left button held.
            CreateInputIfNeeded(obj, -1);
            // Set on every update this branch runs, not only when the handle is created.
            obj.inputHandles[-1].GetComponent<InputHandleInstanceState>().keepAliveOnRelease = true;
        }
        else {
            // For example, EnabledWhenPressed with the button up flags the mouse handle here.
            ReleaseInputIfExists(obj, -1);
        }

        // Includes handles flagged in this update, because their removal happens in a separate
        // system.
        foreach (var pair in obj.inputHandles) {
            var instance = pair.Value;

            var handleRaycastState = instance.GetComponent<InputHandleRaycastState>();
            handleRaycastState.raycastCamera = obj.cam;
            handleRaycastState.inputPlane = obj.inputPlane;

            var selectionState = instance.GetComponent<InputHandleSelectionState>();
            selectionState.layerMask = obj.currentLayerMask;

            var touchState = instance.GetComponent<InputHandleTouchState>();
            touchState.touchSettings = obj.touchSettings;
            touchState.touchLayerMask = obj.currentLayerMask;
        }

    }

    private static void ReleaseInputIfExists(InputManager manager, int id) {
        // Ignores ids without a handle, so calling it for -1 on every update is fine.
        if (manager.inputHandles.ContainsKey(id)) {
            manager.inputHandles[id].GetComponent<InputHandleInstanceState>().willBeDestroyed = true;
        }
    }

    private static void CreateInputIfNeeded(InputManager obj, int id) {
        // A finger held across frames keeps the handle it got on its first frame.
        if (obj.inputHandles.ContainsKey(id)) {
            return;
        }

        var instance = obj.instantiator.Create(obj.transform, Vector3.zero, Quaternion.identity);
        var unitySource = instance.GetComponent<InputHandleUnitySource>();
        unitySource.inputId = id;
        
        var positionState = instance.GetComponent<InputHandlePositionState>();
        positionState.requirePositionReset = true;
        
        // The id list and the dictionary must both hold each id, because the destroy system walks
        // the list and indexes the dictionary with it.
        obj.inputHandleIds.Add(unitySource.inputId);
        obj.inputHandles.Add(unitySource.inputId, instance);
    }
}
