/*
 * When a ConstrainedMassVisibility is enabled, sets the visibility of every character in the
 * target object's CharacterGroup from whether it lies inside the referenced circle.
 */
using UnityEngine;

internal class ConstrainedMassShapeCircleVisibilityReactiveSystem : ReactiveEnableSystem<ConstrainedMassVisibility>
{
	protected override void OnEnable(ConstrainedMassVisibility obj)
	{
		CharacterGroup targetGroup = obj.targetGroupObject.GetComponent<CharacterGroup>();
		CircleComponent circleComponentShape = obj.GetComponent<ShapeObjectReference>().shapeObject.GetComponent<CircleComponent>();
		if (!circleComponentShape) return;
		for (int j=0; j<targetGroup.groupObjects.Count; j++ )
		{
			ConstrainedMassShapeCircleUtils.UpdateVisibility(circleComponentShape, targetGroup.groupObjects[j]);
		}
	}
}
