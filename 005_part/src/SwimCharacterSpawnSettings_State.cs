/*
 * Spawn setting read by CharacterSwimSpawnUtils.Init, which gives spawned characters this target
 * state, Swimming by default.
 */
using UnityEngine;

public class SwimCharacterSpawnSettings_State : AutoSystemData<SwimCharacterSpawnSettings_State>
{
    public SwimCharacterState.State state = SwimCharacterState.State.Swimming;
}
