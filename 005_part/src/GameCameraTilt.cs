/*
 * Sets a camera's tilt by rotating its rotation transform about x: -45 degrees for
 * CameraTilt.Tilted, and 0 for any other value.
 */
using UnityEngine;

public class GameCameraTilt : AutoSystemData<GameCameraTilt>
{
    public Transform rotationTransform;
}

static class GameCameraTiltUtils
{
    public static void SetTilt(GameCameraTilt tiltState, CameraTilt tilt)
    {
        int angle = 0;
        if (tilt == CameraTilt.Tilted)
        {
            angle = -45;
        }
        tiltState.rotationTransform.rotation = Quaternion.Euler(angle, 0, 0);
    }
}
