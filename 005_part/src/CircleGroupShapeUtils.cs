/*
 * The radius is set from circle packing of the member count, scaled by the first member's radius
 * (1 if the group is empty), plus additionalRadius, and floored at minRadius.
 */
using System;
using UnityEngine;

public static class CircleGroupShapeUtils
{
    public static void UpdateRadius(CircleGroupShape obj)
    {
        CharacterGroup group = obj.GetComponent<CharacterGroup>();
        Radius radius = obj.GetComponent<Radius>();

        radius.value = CirclePacking.GetRadius(0, group.groupObjects.Count, CharacterGroupUtils.GetCharacterRadius(group)) +
                       obj.additionalRadius;
        radius.value = Mathf.Max(obj.minRadius, radius.value);
    }
}
