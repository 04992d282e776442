/*
 * Keeps three records of group membership in step: the group's list, the character's transform
 * parent, and its GroupItem.groupObject. Add and Remove are the entry points. ChangeGroupObject
 * and ChangeGroup switch a character by removing it from its old group and then adding it to the
 * new one. The remaining helpers read members of a group: a shared character radius, and whether
 * every member points the same way.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class CharacterGroupUtils
{
    /// <summary>
    /// Reparents the character to the group's own parent, so after removal it sits beside the group
    /// object in the hierarchy.
    /// </summary>
    private static void UngroupItem(CharacterGroup obj, Character item)
    {
        if (item == null)
            return;

        if (!obj.groupObjects.Contains(item))
        {
            throw new UnityException(string.Format("Can't remove character from groups, character {0} is not part of group {1}", item, obj));
        }

        item.transform.SetParent(obj.transform.parent);
        item.groupItem.groupObject = null;
    }

    /// <summary>
    /// Throws if the character already names a group, so a character can never be in two groups at
    /// once.
    /// </summary>
    private static void GroupItem(CharacterGroup obj, Character item)
    {
        if (item == null)
            return;

        if (item.groupItem.groupObject != null)
        {
            throw new UnityException(string.Format("Can't add character to group, character {0} already is part of group {1}", item, item.groupItem.groupObject));
        }

        item.transform.SetParent(obj.transform);
        item.groupItem.groupObject = obj.gameObject;
    }

    public static void Add(CharacterGroup obj, Character item)
    {
        // GroupItem runs before the list add, so if it throws, the list is left unchanged.
        GroupItem(obj, item);
        obj.groupObjects.Add(item);
    }

    /// <summary>
    /// Returns false and does nothing for an empty group or for a non-member, so this path never
    /// reaches UngroupItem's exception.
    /// </summary>
    public static bool Remove(this CharacterGroup obj, Character item)
    {
        if (obj.groupObjects.Count == 0)
            return false;

        if (obj.groupObjects.IndexOf(item) == -1)
            return false;

        UngroupItem(obj, item);
        obj.groupObjects.Remove(item);
        return true;
    }

    /// <summary>
    /// A null newGroupObj just takes the character out of its current group. An unchanged group is
    /// a no-op.
    /// </summary>
    public static void ChangeGroupObject(Character character, GameObject newGroupObj)
    {
        var oldGroupObj = character.groupItem.groupObject;

        if (newGroupObj == oldGroupObj)
            return;
        if (oldGroupObj != null)
        {
            Remove(oldGroupObj.GetComponent<CharacterGroup>(), character);
        }

        if (newGroupObj != null)
        {
            Add(newGroupObj.GetComponent<CharacterGroup>(), character);
        }
    }

    public static void ChangeGroup(Character character, CharacterGroup newGroup)
    {
        // Uses Unity's implicit bool conversion on the GameObject, which also treats a destroyed
        // group object as no group.
        CharacterGroup oldGroup =
            character.groupItem.groupObject ? character.groupItem.groupObject.GetComponent<CharacterGroup>() : null;

        if (newGroup == oldGroup)
            return;
        if (oldGroup != null)
        {
            Remove(oldGroup, character);
        }

        if (newGroup != null)
        {
            Add(newGroup, character);
        }
    }

    /// <summary>
    /// Takes the first member's radius as the radius for the whole group. An empty group falls back
    /// to 1.
    /// </summary>
    public static float GetCharacterRadius(CharacterGroup group)
    {
        if (group.groupObjects.Count > 0)
        {
            return group.groupObjects[0].radiusComponent.value;
        }

        return 1;
    }

    /// <summary>
    /// Every member must match refDir. A null refDir is passed through unchanged to each member's
    /// check.
    /// </summary>
    public static bool GroupSharesPointingDir(CharacterGroup group, Vector2? refDir)
    {
        for (int i = 0; i < group.groupObjects.Count; i++)
        {
            if (!CharacterPointingStateUtils.SharesPointingDirection(group.groupObjects[i].pointingState, refDir))
            {
                return false;
            }
        }
        
        return true;
    }

    /// <summary>
    /// An empty group counts as sharing a direction. Otherwise the first member's direction becomes
    /// the reference, or null when it is not in Direction mode.
    /// </summary>
    public static bool GroupSharesPointingDir(CharacterGroup group)
    {
        if (group.groupObjects.Count == 0)
            return true;

        Vector2? refDir = group.groupObjects[0].pointingState.pointAtMode == CharacterPointAtMode.Direction ? group.groupObjects[0].pointingState.pointAtDirection : (Vector2?)null;
        return GroupSharesPointingDir(group, refDir);
    }
}
