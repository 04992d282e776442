/*
 * Sets the object's z rotation from the scene angle: 0 degrees when the angle's vector points
 * left, 180 degrees otherwise.
 */
using Playables.Actions;
using UnityEngine;

[RequireComponent(typeof(GameSceneReference))]
public class MirrorRotationBasedOnSceneAngle : AutoSystemData<MirrorRotationBasedOnSceneAngle>
{
	public class Sys : SimpleSystem<MirrorRotationBasedOnSceneAngle>
	{
		protected override void OnUpdateInstance(MirrorRotationBasedOnSceneAngle obj)
		{
			var angle  = mathutils.angleToVector(SceneState_AngleUtils.GetAngle(obj.GetComponent<GameSceneReference>().sceneObject));
			var offset = angle.x < 0f ? 0 : 180;
			obj.transform.rotation = Quaternion.Euler(0f, 0f, offset);
		}
	}
}
