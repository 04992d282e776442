/*
 * Spawn setting read by CharacterSwimSpawnUtils.Init, which sets each spawned character's grab and
 * kinematic flags from it.
 */
using UnityEngine;

public class SwimCharacterSpawnSettings_Interaction : AutoSystemData<SwimCharacterSpawnSettings_Interaction>
{
    public bool grabbable;
    public bool isKinematic;
}
