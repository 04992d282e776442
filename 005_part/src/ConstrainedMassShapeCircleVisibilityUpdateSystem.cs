/*
 * Each update, sets the visibility of every character in the CharacterGroupWrap on this same
 * object from the referenced circle, unlike the enable pass, which reads the target group object.
 */
using UnityEngine;

internal class ConstrainedMassShapeCircleVisibilityUpdateSystem : SimpleSystem<ConstrainedMassVisibility>
{
	protected override void OnUpdateInstance (ConstrainedMassVisibility obj)
	{
		CharacterGroupWrap targetGroup = obj.GetComponent<CharacterGroupWrap>();
		CircleComponent circleComponentShape = obj.GetComponent<ShapeObjectReference>().shapeObject.GetComponent<CircleComponent>();
		if (!circleComponentShape) return;
		for (int j=0; j<targetGroup.wrapped.Count; j++ )
		{
			ConstrainedMassShapeCircleUtils.UpdateVisibility(circleComponentShape, targetGroup.wrapped[j]);
		}
	}
}
