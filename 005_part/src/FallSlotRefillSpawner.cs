/*
 * Fills empty, open slots of a SlotGroup with spawned characters. Spawning is throttled by a
 * global delay between spawns and a per-slot idle delay, and is limited by the SpawnCount on this
 * object.
 */
using UnityEngine;
public class FallSlotRefillSpawner : AutoSystemData<FallSlotRefillSpawner>
{
    public GameObject slotGroupObject;

    public float lastSpawn;

    public float globalFallDelay = 1f;

    public float slotFallDelay = 3f;

    public class Sys : SimpleSystem<FallSlotRefillSpawner>
    {
        protected override void OnUpdateInstance(FallSlotRefillSpawner obj)
        {
            var slotGroup = obj.slotGroupObject.GetComponent<SlotGroup>();
            var time = obj.GetComponent<FloatValue>();
            var count = obj.GetComponent<SpawnCount>();

            for (int i = 0; i < slotGroup.spawnSlots.Count; i++)
            {
                if (count.count == 0)
                {
                    break;
                }
                // lastSpawn is set on each spawn, so a positive globalFallDelay allows at most one
                // spawn per update.
                if (time.value - obj.lastSpawn < obj.globalFallDelay)
                {
                    break;
                }
                var slot = slotGroup.spawnSlots[i];
                if (slot.content == null && slot.isOpen && slot.timeSinceLastActivity > obj.slotFallDelay)
                {
                    var content = CharacterSpawnUtils.Spawn(obj.gameObject, slot.transform.position);
                    slot.content = content;

                    var intValue = obj.GetComponent<IntValue>();
                    if (intValue)
                    {
                        intValue.value++;
                    }
                    obj.lastSpawn = time.value;

                    // A negative count is never decremented and never reaches the zero check
                    // above, so it allows unlimited spawns.
                    if (count.count > 0)
                    {
                        count.count--;
                    }
                }
            }
        }
    }
}
