/*
 * Moves a hole's queued character into its empty slot and makes it grabbable if it is still a
 * squeeze character.
 */
using UnityEngine;

public class SqueezeHoleEnterNextSystem_Update : SimpleSystem<SqueezeHole>
{
    protected override void OnUpdateInstance(SqueezeHole obj)
    {
        var slot = obj.GetComponent<Slot>();
        if (slot.content == null && obj.nextCharacter != null)
        {
            slot.content = obj.nextCharacter;
            var rep = obj.nextCharacter.GetComponent<CharacterWrapper>().representation;
            if (rep.type == CharacterRepresentationType.SqueezeCharacter)
            {
                rep.GetComponent<SqueezeInput>().physicsSourceObject.GetComponent<Grabbable>().grabEnabled = true;
            }
            // Clearing the queue lets the spawner's FindHole treat the hole as free again.
            obj.nextCharacter = null;
        }
    }
}
