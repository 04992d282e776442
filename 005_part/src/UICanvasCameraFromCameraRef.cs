/*
 * Each update sets the paired Canvas's world camera to the camera held by the GameCameraManager on
 * the CameraReferenceObject's target, so a changed target is picked up on the next update.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using Unity.Collections;




/// <summary>
/// Systems
/// </summary>

public class UICanvasCameraFromCameraRef : AutoSystemData<UICanvasCameraFromCameraRef> 
{
	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			UpdateSystem.ForEach<UICanvasCameraFromCameraRef, CameraReferenceObject, Canvas>(
				(UICanvasCameraFromCameraRef obj, CameraReferenceObject camRef, Canvas canvas) =>
					{
						canvas.worldCamera = camRef.targetCamera.GetComponent<GameCameraManager>().cam;
					});
		}
    }
}
