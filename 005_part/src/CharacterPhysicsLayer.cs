/*
 * Three character physics layer values; Layer1 is zero, the default value.
 */
using UnityEngine;

public enum CharacterPhysicsLayer
{
    Layer1,
    Layer2,
    Layer3,
}
