/*
 * Turns a saved scene angle into a camera rotation. One system negates the scene's angle, adds an
 * offset and writes the result into SetCameraRotation. Another system resets the first camera's
 * Rotation2D to that angle each update.
 */
using System;
using UnityEngine;

public class CameraRotationFromSceneAngle : AutoSystemData<CameraRotationFromSceneAngle>
{
    public float offset;

    public class Sys : SimpleSystem<CameraRotationFromSceneAngle>
    {
        protected override void OnUpdateInstance(CameraRotationFromSceneAngle obj)
        {
            float currentAngle = SceneState_AngleUtils.GetAngle(obj.GetComponent<GameSceneReference>().sceneObject);
            // Example: a scene angle of 30 with an offset of 10 gives -20, which counter-rotates
            // the camera against the scene.
            float subscribedAngle = -currentAngle + obj.offset;
            obj.GetComponent<SetCameraRotation>().angle = subscribedAngle;
        }
    }
}

public class SetCameraRotation : AutoSystemData<SetCameraRotation>
{
    public float angle;

    public class Sys : SimpleSystem<SetCameraRotation>
    {
        protected override void OnUpdateInstance(SetCameraRotation obj)
        {
            Rotation2DUtils.ResetRotation(CameraGroup.Object.firstCameraObject.GetComponent<Rotation2D>(), obj.angle);
        }
    }
}
