using UnityEngine;

/// <summary>
/// Marks a hole stuck when its character was out at some point and has since slid fully back in.
/// </summary>
public class SqueezeHoleBlockedSystem_Update : SimpleSystem<SqueezeHole>
{
    protected override void OnUpdateInstance(SqueezeHole obj)
    {
        var slot = obj.GetComponent<Slot>();
        var hole = obj;
        if (slot.content)
        {
            var pu = slot.content.GetComponent<CharacterWrapper>().representation.GetComponent<SqueezeCharacter>();
            if (pu)
            {
                // Any non-squeeze content, or an empty slot, clears the stuck flag.
                hole.characterIsStuck = (!pu.isOut && pu.wasOut);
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
