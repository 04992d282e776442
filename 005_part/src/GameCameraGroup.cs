/*
 * Groups one or more game cameras behind a single viewport. When a group is enabled, its cameras
 * are copied into the group viewport and the combined view rect is computed. The first camera then
 * becomes the reference object, and its listener transform goes to the audio system. The group's
 * viewport is the first camera's own viewport when there is exactly one camera, and the combined
 * one otherwise. A separate system recolors every camera's background whenever the current
 * location changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class CameraGroup : AutoSystemData<CameraGroup>
{
    GameObject _firstCameraObject;

    internal float paddingBetweenAutoPositionedCameras = 0;
    public CameraViewport groupViewport;

    public GameObject firstCameraObject
    {
        get
        {
            return _firstCameraObject;
        }
        set
        {
            _firstCameraObject = value;
        }
    }

    CameraViewport _viewport;

    public CameraViewport viewport
    {
        get
        {
            return _viewport;
        }
        set
        {
            _viewport = value;
        }
    }

    public List<GameCameraManager> cameraManagers = new();
}

public class CameraGroupLocation : AutoSystemData<CameraGroupLocation>
{
    /// <summary>
    /// Starts as Undefined, so the first update applies a color unless the current location is also
    /// Undefined.
    /// </summary>
    internal Location location = Location.Undefined;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((CameraGroupLocation obj, CameraGroup cameraGroup) =>
            {
                LocationManager locationManager = LocationManager.Object;
                // Acts only on a location change, so background colors are not rewritten every
                // update.
                if (locationManager.currentLocation == obj.location)
                {
                    return;
                }

                obj.location = locationManager.currentLocation;
                // Black when outside, white for every other location.
                Color color = locationManager.currentLocation == Location.Outside ? Color.black : Color.white;
                for (int cameraIndex = 0; cameraIndex < cameraGroup.cameraManagers.Count; cameraIndex++)
                {
                    cameraGroup.cameraManagers[cameraIndex].cam.backgroundColor = color;
                }
            });
        }
    }
}

public static class CameraGroupUtils
{
    /// <summary>
    /// Requires at least one camera manager, since index 0 becomes the first camera.
    /// </summary>
    public static void UpdateCameraGroup(CameraGroup cameraGroup)
    {
        // Cleared first so repeated enables do not add the same cameras twice.
        cameraGroup.groupViewport.cameras.Clear();
        for (int cameraIndex = 0; cameraIndex < cameraGroup.cameraManagers.Count; cameraIndex++)
        {
            cameraGroup.groupViewport.cameras.Add(cameraGroup.cameraManagers[cameraIndex].cam);
        }
        CameraViewportUtils.UpdateViewRect(cameraGroup.groupViewport);

        cameraGroup.firstCameraObject = cameraGroup.cameraManagers[0].gameObject;
        cameraGroup.viewport = cameraGroup.cameraManagers.Count == 1 ? cameraGroup.firstCameraObject.GetComponent<CameraViewport>() : cameraGroup.groupViewport;

        // The listener step is skipped when no audio system exists. Otherwise the first camera's
        // GameCameraAudio supplies the transform for listener slot 0.
        AudioSystemManager audioSystem = AudioSystemManager.Object;
        if (audioSystem)
        {
            SoundInstanceUtils.SetListenerTransform(audioSystem, 0, cameraGroup.firstCameraObject.GetComponent<GameCameraAudio>().audioListenerTransform);
        }
    }
}

[RunInEditMode]
public class ReactiveCameraGroupSystem : ReactiveEnableSystem<CameraGroup>
{
    /// <summary>
    /// Runs each time a group is enabled, in edit mode as well.
    /// </summary>
    protected override void OnEnable(CameraGroup obj)
    {
        CameraGroupUtils.UpdateCameraGroup(obj);
    }
}
