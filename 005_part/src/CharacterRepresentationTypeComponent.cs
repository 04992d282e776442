/*
 * Stores a single CharacterRepresentationType value as data on a GameObject.
 */
using UnityEngine;
public class CharacterRepresentationTypeComponent : AutoSystemData<CharacterRepresentationTypeComponent>
{
    public CharacterRepresentationType type;
}
