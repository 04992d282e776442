/*
 * Back-link from a visual instance to its owning wrapper and representation type.
 */
using UnityEngine;
public class CharacterRepresentation : AutoSystemData<CharacterRepresentation>
{
    public CharacterWrapper wrapper;

    public CharacterRepresentationType type;
}
