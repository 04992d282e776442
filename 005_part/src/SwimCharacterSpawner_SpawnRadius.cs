/*
 * Holds a minimum and a maximum spawn radius for a swim character spawner, 0 and 1 by default.
 */
using UnityEngine;

public class SwimCharacterSpawner_SpawnRadius : AutoSystemData<SwimCharacterSpawner_SpawnRadius>
{
    public float minRadius = 0;
    public float maxRadius = 1;
}
