/*
 * On enable, sets the visibility of each character in the target object's CharacterGroup from
 * whether the referenced rectangle contains it.
 */
using UnityEngine;

internal class ConstrainedMassShapeRectVisibilityReactiveSystem : ReactiveEnableSystem<ConstrainedMassVisibility>
{
	protected override void OnEnable(ConstrainedMassVisibility obj)
	{
		CharacterGroup targetGroup = obj.targetGroupObject.GetComponent<CharacterGroup>();
		WorldRectangle rect = obj.GetComponent<ShapeObjectReference>().shapeObject.GetComponent<WorldRectangle>();
		if (!rect) return;
		for (int j=0; j<targetGroup.groupObjects.Count; j++ )
		{
			ConstrainedMassShapeRectUtils.UpdateVisibility (rect, targetGroup.groupObjects[j]);
		}
	}
}
