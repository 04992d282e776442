/*
 * Maps each representation type to its instantiator object on the manager and cleans up some of
 * those instantiators. GetInstantiator has a case for seven types and throws
 * ArgumentOutOfRangeException for any other value, so a new representation type needs its own case
 * here before anything can request it.
 */
using System;
using UnityEngine;

internal static class CharacterManagerUtils
{
    public static void Cleanup(CharacterManager characterManager)
    {
        // Only the walk/run and clap instantiators are cleaned here; the other instantiator fields
        // keep their state.
        characterManager.walkRunInstantiator.instantiator.Cleanup();
        characterManager.clapInstantiator.instantiator.Cleanup();
    }

    public static GameObject GetInstantiator(this CharacterManager characterManager, CharacterRepresentationType type)
    {
        switch (type)
        {
            case CharacterRepresentationType.WalkRun: return characterManager.walkRunInstantiator.gameObject;
            case CharacterRepresentationType.Clap: return characterManager.clapInstantiator.gameObject;
            case CharacterRepresentationType.Dive: return characterManager.diveInstantiator.gameObject;
            case CharacterRepresentationType.SqueezeCharacter: return characterManager.squeezeInstantiator.gameObject;
            case CharacterRepresentationType.Swim: return characterManager.swimmingInstantiator.gameObject;
            case CharacterRepresentationType.SqueezePuppet: return characterManager.squeezePuppetInstantiator.gameObject;
            case CharacterRepresentationType.FallingInHole: return characterManager.fallingInHoleInstantiator.gameObject;
            default: throw new ArgumentOutOfRangeException(nameof(type), type, null);
        }
    }
}
