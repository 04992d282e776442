/*
 * Positions cameras from game objects. Each weighted target follows its own target object. A
 * weighted-target group averages its weighted children's positions and moves its referenced camera
 * there. Another component copies its own position straight onto the referenced camera. A camera
 * reference can also be pointed at the camera group's first camera, both on enable and every
 * update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ApplyPositionToCamera : AutoSystemData<ApplyPositionToCamera>
{
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((ApplyPositionToCamera obj, CameraReferenceObject cameraRef) =>
            {
                // Position2D, when present, takes priority over the transform. Its Vector2
                // converts with z = 0, so the camera's z becomes 0 in that case.
                Position2D position2D = obj.GetComponent<Position2D>();
                cameraRef.targetCamera.transform.position = position2D ? (Vector3)position2D.position : obj.transform.position;
            });
        }
    }
}

public class GameCameraWeightedTarget : AutoSystemData<GameCameraWeightedTarget>
{
    public float weight;
    public GameObject targetObject;

    public class Sys : SimpleSystem<GameCameraWeightedTarget>
    {
        protected override void OnUpdateInstance(GameCameraWeightedTarget obj)
        {
            if (obj.targetObject)
            {
                // Copies the full 3D position, including z.
                obj.transform.position = obj.targetObject.transform.position;
            }
            return;
        }
    }
}

public class GameCameraWeightedTargetGroup : AutoSystemData<GameCameraWeightedTargetGroup>
{
    public class Sys : SimpleSystem<GameCameraWeightedTargetGroup>
    {
        /// <summary>
        /// The list is reused to avoid allocating each update. GetComponentsInChildren also returns
        /// a target on the group object itself.
        /// </summary>
        List<GameCameraWeightedTarget> weightObjects = new List<GameCameraWeightedTarget>();
        protected override void OnUpdateInstance(GameCameraWeightedTargetGroup obj)
        {
            obj.GetComponentsInChildren(weightObjects);

            float totalWeight = 0;
            for (int weightIndex = 0; weightIndex < weightObjects.Count; weightIndex++)
            {
                totalWeight += weightObjects[weightIndex].weight;
            }
            // A near-zero total weight skips the update, which avoids dividing by zero. The camera
            // then keeps its last position.
            if (totalWeight <= 0.000001f)
            {
                return;
            }

            Vector2 averagedPosition = Vector2.zero;
            for (int weightIndex = 0; weightIndex < weightObjects.Count; weightIndex++)
            {
                // Example: weights 1 and 3 at x 0 and x 4 normalize to 0.25 and 0.75, which gives
                // x 3.
                float weight = weightObjects[weightIndex].weight / totalWeight;
                averagedPosition += weight * (Vector2)weightObjects[weightIndex].transform.position;
            }

            CameraReferenceObject cameraReferenceComponent = obj.GetComponent<CameraReferenceObject>();
            // Assigning a Vector2 sets the camera's z to 0.
            cameraReferenceComponent.targetCamera.transform.position = averagedPosition;
        }
    }
}

public class CameraReferenceObject : AutoSystemData<CameraReferenceObject>
{
    public GameObject targetCamera;
}

public class TargetCameraUseFirst : AutoSystemData<TargetCameraUseFirst>
{
    public class Sys : SimpleSystem<TargetCameraUseFirst>
    {
        protected override void OnUpdateInstance(TargetCameraUseFirst obj)
        {
            // Reassigned every update, so the reference follows if the group's first camera
            // changes.
            obj.GetComponent<CameraReferenceObject>().targetCamera = CameraGroup.Object.firstCameraObject;
        }
    }


    public class ReactiveSys : ReactiveEnableSystem<TargetCameraUseFirst>
    {
        protected override void OnEnable(TargetCameraUseFirst obj)
        {
            obj.GetComponent<CameraReferenceObject>().targetCamera = CameraGroup.Object.firstCameraObject;
        }
    }
}
