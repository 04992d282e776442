/*
 * Marks a hole as stuck when its slot holds a squeeze character that has been out of the hole and
 * is now back in. An empty slot or another representation resets the flag, which the group-opening
 * and spawner systems read.
 */
using UnityEngine;

public class SqueezeHoleBlockedSystem_Update : SimpleSystem<SqueezeHole>
{
    protected override void OnUpdateInstance(SqueezeHole obj)
    {
        var slot = obj.GetComponent<Slot>();
        var hole = obj;
        if (slot.content)
        {
            var squeezeCharacter = slot.content.GetComponent<CharacterWrapper>().representation.GetComponent<SqueezeCharacter>();
            if (squeezeCharacter)
            {
                hole.characterIsStuck = (!squeezeCharacter.isOut && squeezeCharacter.wasOut);
            }
            else
            {
                hole.characterIsStuck = false;
            }
        }
        else
        {
            hole.characterIsStuck = false;
        }
    }
}
