/*
 * Spawns one character at each target slot's position and stores it as that slot's content when
 * the slot has a Slot component. Objects without one still get a character, but it is not recorded
 * anywhere.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnCharacterInSlots_Setup : AutoSystemData<SpawnCharacterInSlots_Setup>
{
    public class SetupSys : SimpleSystem<SpawnCharacterInSlots_Setup>
    {
        protected override void OnUpdateInstance(SpawnCharacterInSlots_Setup obj)
        {
            for (int i = 0; i < obj.targetSlots.Count; i++)
            {
                GameObject slotObject = obj.targetSlots[i];
                GameObject resultObject = CharacterSpawnUtils.Spawn(obj.gameObject, slotObject.transform.position);

                Slot slot = slotObject.GetComponent<Slot>();
                if (slot)
                {
                    slot.content = resultObject;
                }
            }
        }
    }

    public List<GameObject> targetSlots;
}
