/*
 * Camera sizing systems. For tagged cameras, one system enlarges the orthographic size before
 * culling and shrinks it again before rendering. The other derives every managed camera's
 * orthographic size from world settings, the screen's orientation-based zoom and the camera's zoom
 * values, and it runs in edit mode too.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;

public class EventSystem_CameraCull : SystemBase
{
    public override void Register()
    {
        base.Register();
        Camera.onPreCull += PreCullAdjustFOV;
        Camera.onPreRender += PreRenderAdjustFOV;
    }

    public override void Unregister()
    {
        base.Unregister();
        Camera.onPreCull -= PreCullAdjustFOV;
        Camera.onPreRender -= PreRenderAdjustFOV;
    }

    /// <summary>
    /// The offset is added before culling so objects just outside the drawn view are still culled
    /// in. The matrices are reset so the camera rebuilds them from the changed size.
    /// </summary>
    void PreCullAdjustFOV(Camera cam)
    {
        CameraCullingFixTag cameraCullingFixTag = cam.GetComponent<CameraCullingFixTag>();
        if (!cameraCullingFixTag)
            return;

        cam.orthographicSize += cameraCullingFixTag.orthoSizeOffset;
        cam.ResetWorldToCameraMatrix();
        cam.ResetProjectionMatrix();
    }

    /// <summary>
    /// The same offset is removed before rendering, so the image is drawn at the original size. Add
    /// and subtract must stay symmetric, or the size would drift every frame.
    /// </summary>
    void PreRenderAdjustFOV(Camera cam)
    {
        CameraCullingFixTag cameraCullingFixTag = cam.GetComponent<CameraCullingFixTag>();
        if (!cameraCullingFixTag)
            return;

        cam.orthographicSize -= cameraCullingFixTag.orthoSizeOffset;
    }
}

public class CameraCullingFixTag : MonoBehaviour
{
    public float orthoSizeOffset = 2;
}

[ExecuteAlways]
public class CameraOrthoSizeFromZoom : AutoSystemData<CameraOrthoSizeFromZoom>
{
    [RunInEditMode]
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((CameraOrthoSizeFromZoom obj, GameCameraManager camManager, CameraZoomWorldSettings worldSettings, CameraZoom cameraZoom) =>
            {
                ScreenManager screenManager = ScreenManager.Object;
                // This is half the view height in world units. Example with the defaults: 2880 *
                // 10 / 1024 / 2 = 14.0625.
                float worldScreenHeight = worldSettings.targetScreenHeight * worldSettings.worldScale / worldSettings.pixelsPerUnit / 2;
                // The product is clamped at 0.01, so zero or negative zoom cannot divide by zero
                // or flip the view. Example: a combined zoom of 2 gives an orthographic size of
                // about 7.03.
                float zoom = Mathf.Max(0.01f, cameraZoom.baseZoom * screenManager.orientationBasedZoom * cameraZoom.zoom);
                camManager.cam.orthographicSize = worldScreenHeight / zoom;
            });
        }
    }
}
