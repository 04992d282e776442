/*
 * Casts horizontal rays rightward along the height of a `WorldRectangle` and sets every character
 * physics object the rays hit on `Layer1` to controlled-kinematic. It draws green debug lines for
 * hits and red lines for misses.
 */
using System;
using UnityEngine;

public class Setup_SetKinematicWithRaycasts : AutoSystemData<Setup_SetKinematicWithRaycasts> {
	public GameObject rectangleObject;

	#region System

	public class SetupSys : SimpleSystem<Setup_SetKinematicWithRaycasts> {
		protected override void OnUpdateInstance(Setup_SetKinematicWithRaycasts obj) {
			var rect = obj.rectangleObject.GetComponent<WorldRectangle>().rect;
			// Syncs 2D physics with the current transforms, so the raycasts see positions that
			// changed this frame.
			Physics2D.SyncTransforms();

			var step = 2F;
			// Two rays per world unit of height. Example: a height of 5 gives 10 rays. A height
			// under 0.5 gives zero rays.
			var steps = Mathf.FloorToInt(rect.height * step);
			for (var i = 0; i < steps; i++){
				// Spreads the rays evenly from `yMin` to `yMax`, both ends included. With a single
				// ray, `InverseLerp(0,0,0)` is 0, so it is cast at `yMin`.
				var normalized = Mathf.InverseLerp(0, steps-1, i);
				// The ray starts at x = 0 whatever the rectangle's x position is, so only the
				// height of the rectangle is used.
				var point = Vector2.up * Mathf.Lerp(rect.yMin, rect.yMax,normalized);
				var direction = Vector2.right;
				var distance = 10000f;
				// The mask holds only the Unity layer mapped to `CharacterPhysicsLayer.Layer1`,
				// and only the first hit along each ray is counted.
				var raycastHit2D = Physics2D.Raycast(point, direction, distance, 1 << LayerManagerUtils.GetUnityLayer(FirstInstance<LayerManager>.Object, CharacterPhysicsLayer.Layer1));
				if(raycastHit2D.collider){
					var obj1 = raycastHit2D.collider.GetComponent<CharacterPhysicsObject>();
					if(obj1){
						CharacterPhysicsRigidbodyStateUtils.SetIsControlledKinematic(obj1.owner.GetComponent<CharacterPhysicsRigidbodyState>(),true);
						DebugExtension.DebugLine(point, raycastHit2D.point, Color.green);
						DebugExtension.DebugPoint(obj1.owner.transform.position, Color.cyan);
					}
				}
				else{
					DebugExtension.DebugLine(point, point + direction*distance, Color.red);
				}
			}
		}
	}

	#endregion
}
