/*
 * Sets the object's rotation each update to a pure z rotation equal to the scene angle, taken as
 * degrees by Quaternion.Euler.
 */
using Playables.Actions;
using UnityEngine;

[RequireComponent(typeof(GameSceneReference))]
public class TransformRotationFromSceneAngle : AutoSystemData<TransformRotationFromSceneAngle>
{
	public class Sys : SimpleSystem<TransformRotationFromSceneAngle>
	{
		protected override void OnUpdateInstance(TransformRotationFromSceneAngle obj)
		{
			var angle = SceneState_AngleUtils.GetAngle(obj.GetComponent<GameSceneReference>().sceneObject);
			obj.transform.rotation = Quaternion.Euler(0f, 0f, angle);
		}
	}
}
