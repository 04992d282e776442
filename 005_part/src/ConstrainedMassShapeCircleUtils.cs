/*
 * Shows a character only while its visible position lies inside the circle, hiding it otherwise.
 */
using UnityEngine;

internal static class ConstrainedMassShapeCircleUtils
{
	public static void UpdateVisibility (CircleComponent circleComponentShape, Character character)
	{
		bool isInside = CircleUtils.IsInside(character.visiblePosition, circleComponentShape.circle);
		CharacterGroupWrapUtils.SetVisible(character, isInside);
	}
}
