/*
 * Tells each squeeze character its role at its hole: Main when its wrapper fills the hole's slot,
 * Next when it is queued as the hole's next character, and None otherwise. It also copies the
 * hole's autoFlutsch flag; the animation system reads both values for spring control.
 */
using UnityEngine;

public class SqueezeHoleContentUpdateSystem : SimpleSystem<SqueezeCharacter>
{
    protected override void OnUpdateInstance(SqueezeCharacter obj)
    {
        var hole = obj.holeObject.GetComponent<SqueezeHole>();
        var slot = hole.GetComponent<Slot>();
        obj.autoFlutsch = hole.autoFlutsch;
        var instance = obj.GetComponent<CharacterRepresentation>().wrapper;
        if (slot.content == instance.gameObject)
        {
            obj.positionInHole = SqueezeCharacter.PositionInHole.Main;
        }
        else if (hole.nextCharacter == instance.gameObject)
        {
            obj.positionInHole = SqueezeCharacter.PositionInHole.Next;
        }
        else
        {
            obj.positionInHole = SqueezeCharacter.PositionInHole.None;
        }
    }
}
