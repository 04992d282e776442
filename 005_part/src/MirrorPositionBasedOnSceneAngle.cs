/*
 * Places the object at offset on the x axis, mirrored by the scene angle: positive offset when the
 * angle's vector points left, negative otherwise.
 */
using Playables.Actions;
using UnityEngine;

[RequireComponent(typeof(GameSceneReference))]
public class MirrorPositionBasedOnSceneAngle : AutoSystemData<MirrorPositionBasedOnSceneAngle>
{
	public float offset;

	public class Sys : SimpleSystem<MirrorPositionBasedOnSceneAngle>
	{
		protected override void OnUpdateInstance(MirrorPositionBasedOnSceneAngle obj)
		{
			var angle = mathutils.angleToVector(SceneState_AngleUtils.GetAngle(obj.GetComponent<GameSceneReference>().sceneObject));
			var offset = angle.x < 0f ? obj.offset : -obj.offset;
			obj.transform.position = Vector2.right * offset;
		}
	}
}
