/*
 * Each update, sets the visibility of each character wrapped by the CharacterGroupWrap on this
 * same object from the referenced rectangle.
 */
using UnityEngine;

internal class ConstrainedMassShapeRectVisibilityUpdateSystem : SimpleSystem<ConstrainedMassVisibility>
{
	protected override void OnUpdateInstance(ConstrainedMassVisibility obj)
	{
		CharacterGroupWrap targetGroup = obj.GetComponent<CharacterGroupWrap>();
		WorldRectangle rect = obj.GetComponent<ShapeObjectReference>().shapeObject.GetComponent<WorldRectangle>();
		if (!rect) return;
		for (int j=0; j<targetGroup.wrapped.Count; j++ )
		{
			ConstrainedMassShapeRectUtils.UpdateVisibility (rect, targetGroup.wrapped[j]);
		}
	}
}
