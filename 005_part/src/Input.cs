/*
 * Two systems run each update over GameCameraManager. One routes each camera to the display given
 * by cameraId, writing only on change. The other sets its opaque sort mode to skip distance
 * sorting.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class GameCameraApplyIdSystem : SimpleSystem<GameCameraManager>
{
    protected override void OnUpdateInstance(GameCameraManager obj)
    {
        if (obj.cam.targetDisplay != obj.cameraId)
        {
            obj.cam.targetDisplay = obj.cameraId;
        }
    }
}

public class GameCameraManager : AutoSystemData<GameCameraManager>
{
    public Camera cam;
    public int cameraId;
}

public class GameCameraSetSortingSystem : SimpleSystem<GameCameraManager>
{
    protected override void OnUpdateInstance(GameCameraManager obj)
    {
        obj.cam.opaqueSortMode = OpaqueSortMode.NoDistanceSort;
    }
}
