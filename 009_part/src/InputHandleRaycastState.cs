using UnityEngine;

/// <summary>
/// Per-handle raycast inputs (screen position, ray, camera and plane) that only code inside the
/// assembly reads and writes.
/// </summary>
public class InputHandleRaycastState : AutoSystemData<InputHandleRaycastState> {
    internal Vector3 screenPosition;
    internal Ray     mouseRay;
    internal Camera  raycastCamera;
    internal Plane   inputPlane;
}
