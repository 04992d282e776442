/*
 * When a hole's slot is closed, destroys the character there if it is a squeeze character still
 * inside the hole.
 */
using UnityEngine;

public class SqueezeHoleDestroyBlockedSystem_Update : SimpleSystem<SqueezeHole>
{
    protected override void OnUpdateInstance(SqueezeHole obj)
    {
        var slot = obj.GetComponent<Slot>();
        if (!slot.isOpen)
        {
            GameObject character = null;
            if (obj.nextCharacter)
            {
                character = obj.nextCharacter;
            }

            // Slot content overrides the queued next character, so at most one character is
            // checked per update, and the queued one only when the slot is empty.
            if (slot.content)
            {
                character = slot.content;
            }

            if (character)
            {
                var characterWrapper = character.GetComponent<CharacterWrapper>();
                var squeeze = characterWrapper.representation.GetComponent<SqueezeCharacter>();
                if (squeeze && !squeeze.isOut)
                {
                    characterWrapper.DestroyWrapper();
                }
            }
        }
    }
}
