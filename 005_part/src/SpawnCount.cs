/*
 * Spawn budget shared by the spawners and by the systems that set or cap it.
 */
using UnityEngine;
public class SpawnCount : AutoSystemData<SpawnCount>
{
    public int count;
}
