/*
 * Representation kinds with explicit values; Normal is an alias of WalkRun, value four.
 */
using UnityEngine;

public enum CharacterRepresentationType
{
    None = 0,
    SqueezeCharacter = 1,
    SqueezePuppet = 2,
    FallingInHole = 3,
    WalkRun = 4,
    Clap = 5,
    Dive = 6,
    Swim = 7,
    Normal = WalkRun,
}
