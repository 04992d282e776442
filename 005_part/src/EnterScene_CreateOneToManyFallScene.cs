/*
 * Prepares a slot group so that its slots refill soon. When its system runs, it sets every spawn
 * slot's timeSinceLastActivity to the refiller's slotFallDelay minus 1.0. With a delay of 3, for
 * example, each slot starts at 2, which is 1.0 short of the delay.
 */
using Playables.SystemFramework;
using UnityEngine;

public class EnterScene_CreateOneToManyFallScene : AutoSystemData<EnterScene_CreateOneToManyFallScene>
{
    public class EnterSceneSys : SimpleSystem<EnterScene_CreateOneToManyFallScene>
    {
        protected override void OnUpdateInstance(EnterScene_CreateOneToManyFallScene obj)
        {
            for (int i = 0; i < obj.slotGroup.spawnSlots.Count; i++)
            {
                if (obj.slotGroup.spawnSlots[i] == obj.mainSlot)
                {
                    obj.slotGroup.spawnSlots[i].timeSinceLastActivity = obj.slotRefiller.slotFallDelay - 1.0f;
                }
                else
                {
                    obj.slotGroup.spawnSlots[i].timeSinceLastActivity = obj.slotRefiller.slotFallDelay - 1.0f;
                }
            }
        }
    }
    
    public SlotGroup slotGroup;
    public FallSlotRefillSpawner slotRefiller;
    public Slot mainSlot;
}
