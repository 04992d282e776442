/*
 * Lists a group's slots. RemoveFromSlot clears only the first slot holding the given object, and
 * does nothing if no slot holds it.
 */
using System.Collections.Generic;
using UnityEngine;
public class SlotGroup : AutoSystemData<SlotGroup>
{
    public List<Slot> spawnSlots = new List<Slot>();
}
public static class SlotGroupUtils
{
    public static void RemoveFromSlot(SlotGroup group, GameObject obj)
    {
        for (int i = 0; i < group.spawnSlots.Count; i++)
        {
            if (group.spawnSlots[i].content == obj)
            {
                group.spawnSlots[i].content = null;
                break;
            }
        }
    }
}
