/*
 * Spawns characters at one point: the Position2D position if there is one, else the transform's
 * position. SpawnCount says how many; a missing SpawnCount is added with a count of 1. The count
 * is set to 0 after spawning, so nothing more spawns until it is raised again.
 */
using Unity.Collections;
using UnityEngine;

public class SpawnCharacterAtPosition : AutoSystemData<SpawnCharacterAtPosition>
{
    public class Sys : SimpleSystem<SpawnCharacterAtPosition>
    {
        protected override void OnUpdateInstance(SpawnCharacterAtPosition obj)
        {
            // setup spawn count
            SpawnCount spawnCount = obj.GetComponent<SpawnCount>();
            if (spawnCount == null)
            {
                spawnCount = obj.gameObject.AddComponent<SpawnCount>();
                spawnCount.count = 1;
            }

            Position2D pos2D = obj.GetComponent<Position2D>();
            Vector2 position = pos2D ? pos2D.position : obj.transform.position;

            NativeList<Vector2> positions = new NativeList<Vector2>(Allocator.Temp);
            for (int i = 0; i < spawnCount.count; i++)
            {
                // Every character gets the same position.
                positions.Add(position);
            }
            spawnCount.count = 0;

            // init position required spawn mode
            CharacterSpawnUtils.Spawn(obj.gameObject, positions);
            positions.Dispose();
        }
    }
}
