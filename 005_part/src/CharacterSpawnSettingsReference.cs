/*
 * A spawner component that points at another object holding the spawn settings to use.
 */
using UnityEngine;

public class CharacterSpawnSettingsReference : AutoSystemData<CharacterSpawnSettingsReference>
{
    public GameObject spawnSettingsObject;
}
