/*
 * For every input event, the rotation angle comes from the handle position's direction and the
 * scale from its distance to the origin. At (8,0) the scale is max(1, 8 × 0.25) = 2, while at
 * (2,0) the 0.5 is clamped to 1.
 */
using UnityEngine;

using Playables;

public class Input_RotateAndScale : InputScheme
{
	public GameObject rotateAndScaleObject;

	float scaleMultiplier = 0.25f;
	float minScale = 1;

	protected override void HandleInputEvent(InputEventData e)
	{
		base.HandleInputEvent(e);

		var rs = rotateAndScaleObject.GetComponent<RotateAndScalePositions>();
		var v = e.inputHandleObject.GetComponent<InputHandlePositionState>().position;
		rs.angle = mathutils.vectorToAngle((Vector2)e.inputHandleObject.GetComponent<InputHandlePositionState>().position);
		rs.scale = Mathf.Max(minScale, new Vector2(v.x, v.y).magnitude * scaleMultiplier);
	}
}
