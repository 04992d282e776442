/*
 * Computes the world area seen by one or more cameras as a rectangle in the viewport's own rotated
 * frame. Every camera's four viewport corners are cast onto the z = 0 plane and merged into one
 * rotated rect. The rect's origin and z rotation come from the viewport's transform. This runs on
 * enable and every update, in edit mode as well. A separate enable system fills the camera list
 * with the camera of a GameCameraManager on the same object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class CameraViewport : AutoSystemData<CameraViewport>
{
    [NonSerialized]
    public RotatedRect viewRect;

    internal List<Camera> cameras = new();

    [RunInEditMode]
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((CameraViewport obj) =>
            {
                CameraViewportUtils.UpdateViewRect(obj);
            });
        }
    }

    [RunInEditMode]
    public class ReactiveSys : ReactiveEnableSystem<CameraViewport>
    {
        protected override void OnEnable(CameraViewport obj)
        {
            CameraViewportUtils.UpdateViewRect(obj);
        }
    }
}

public class CameraViewportCameraManagerSystem_Reactive : ReactiveEnableSystem<CameraViewport>
{
    protected override void OnEnable(CameraViewport obj)
    {
        GameCameraManager cameraManager = obj.GetComponent<GameCameraManager>();
        if (cameraManager)
        {
            // Cleared first so re-enabling does not add the camera twice. Viewports without a
            // manager keep the cameras placed in their list elsewhere.
            obj.cameras.Clear();
            obj.cameras.Add(cameraManager.cam);
        }
    }
}

public static class CameraViewportUtils
{
    /// <summary>
    /// The plane passes through the origin with normal -z, so it is the z = 0 plane.
    /// </summary>
    static Plane plane2D = new Plane(Vector3.back, Vector3.zero);

    public static void UpdateViewRect(CameraViewport cameraViewport)
    {
        RotatedRect viewRect = new RotatedRect()
        {
            rotation = cameraViewport.transform.rotation.eulerAngles.z,
            origin = cameraViewport.transform.position,
        };
        for (int i = 0; i < cameraViewport.cameras.Count; i++)
        {
            Vector2 bottomLeft = ViewportPointIntersectionWithPlane(cameraViewport.cameras[i], new Vector2(0, 0), plane2D);
            if (i == 0)
            {
                // The first corner seeds a zero-size rect, after conversion into the rect's local
                // frame with the inverse transform. Every later corner is passed to
                // RectUtils.EncapsulatePoint in world space.
                Vector3 bottomLeftAtZero = viewRect.transformInverse.MultiplyPoint(bottomLeft);
                viewRect.rectangle = new Rect(bottomLeftAtZero.x, bottomLeftAtZero.y, 0, 0);
            }
            else
            {
                RectUtils.EncapsulatePoint(ref viewRect, bottomLeft);
            }

            // The remaining two corners are added too, so that a tilted view is covered.
            Vector2 topRight = ViewportPointIntersectionWithPlane(cameraViewport.cameras[i], new Vector2(1, 1), plane2D);
            RectUtils.EncapsulatePoint(ref viewRect, topRight);
            Vector2 topLeft = ViewportPointIntersectionWithPlane(cameraViewport.cameras[i], new Vector2(0, 1), plane2D);
            RectUtils.EncapsulatePoint(ref viewRect, topLeft);
            Vector2 bottomRight = ViewportPointIntersectionWithPlane(cameraViewport.cameras[i], new Vector2(1, 0), plane2D);
            RectUtils.EncapsulatePoint(ref viewRect, bottomRight);
        }
        cameraViewport.viewRect = viewRect;
    }

    /// <summary>
    /// Returns the point where the ray through a viewport position meets the plane. For a ray
    /// parallel to the plane, Raycast leaves distance at 0, so the ray's origin is returned.
    /// </summary>
    private static Vector2 ViewportPointIntersectionWithPlane(Camera camera, Vector2 position, Plane plane)
    {
        Ray ray = camera.ViewportPointToRay(position);
        float distance = 0;
        plane.Raycast(ray, out distance);
        return ray.GetPoint(distance);
    }
}
