/*
 * On enable, gathers the Slot components in the group's hierarchy into spawnSlots.
 */
using UnityEngine;
public class FillSlotGroupOnEnableSystem : ReactiveEnableSystem<SlotGroup>
{
    protected override void OnEnable(SlotGroup obj)
    {
        obj.GetComponentsInChildren<Slot>(obj.spawnSlots);
    }
}
