/*
 * Shows a character only while the rectangle contains its visible position, hiding it otherwise.
 */
using UnityEngine;

internal static class ConstrainedMassShapeRectUtils
{
	public static void UpdateVisibility (WorldRectangle constrainedRect, Character character)
	{
		bool isInside = constrainedRect.rect.Contains(character.visiblePosition);
		CharacterGroupWrapUtils.SetVisible(character, isInside);
	}
}
