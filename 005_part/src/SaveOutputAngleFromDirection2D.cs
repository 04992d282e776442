/*
 * Each update takes the referenced Direction2D, removes the first camera's roll from it, and saves
 * the result as an angle on the game scene reached through this object's GameSceneReference.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using System;
using Unity.Collections;



/// <summary>
/// Systems
/// </summary>

public class SaveOutputAngleFromDirection2D : AutoSystemData<SaveOutputAngleFromDirection2D> 
{
	public GameObject directionObject;

	public class Sys : SimpleSystem<SaveOutputAngleFromDirection2D>
	{
		protected override void OnUpdateInstance(SaveOutputAngleFromDirection2D obj)
		{
			var modeSceneRef = obj.GetComponent<GameSceneReference>();

			// Objects without a GameSceneReference are skipped.
			if (!modeSceneRef)
			{
				return;
            }

            var gameScene = modeSceneRef.sceneObject.GetComponent<GameScene>();
			
			var dir = (float2)obj.directionObject.GetComponent<Direction2D>().direction;
            var cameraAngle = FirstInstance<CameraGroup>.Object.firstCameraObject.transform.eulerAngles.z;
            // Rotating by the negative of the camera's z angle expresses the direction in the
            // camera's frame; with the camera at 90 degrees, the direction is turned back by 90.
            dir = dir.rotate(-cameraAngle);
            
            SceneState_AngleUtils.SaveAngle(gameScene.gameObject, dir);
        }
    }
}
