/*
 * Spawns pending characters at the spawner's own position and draws down a SpawnCount on the same
 * object. With a positive delay it spawns at most one character per frame, and only once the delay
 * since the last spawn has passed. Otherwise it spawns the whole remaining count at once.
 */
using Unity.Collections;
using UnityEngine;

public class DelayedSwimSpawner : AutoSystemData<DelayedSwimSpawner>
{
    /// <summary>
    /// A value of zero or below, including the default -1, turns throttling off, so all pending
    /// spawns happen in one frame.
    /// </summary>
    public float delayBetweenSpawns = -1f;

    internal float lastSpawnTime;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            UpdateSystem.ForEach<DelayedSwimSpawner, SpawnGroupTarget, SpawnCount>((DelayedSwimSpawner obj,
                SpawnGroupTarget target, SpawnCount spawnCount) =>
            {
                if (spawnCount.count == 0)
                {
                    return;
                }

                var spawnCountThisFrame = 0;
                if (obj.delayBetweenSpawns > 0)
                {
                    // Example: with a delay of 0.5 and the last spawn at time 3.0, nothing spawns
                    // at 3.4 and one character spawns at 3.5.
                    if (spawnCount.count > 0 && Time.time - obj.lastSpawnTime >= obj.delayBetweenSpawns)
                    {
                        spawnCountThisFrame = 1;
                    }
                }
                else
                {
                    spawnCountThisFrame = spawnCount.count;
                }

                if (spawnCountThisFrame == 0)
                {
                    return;
                }

                // Every character spawned this frame starts at the same origin point.
                var originPos = (Vector2)obj.transform.position;
                var objectPos = new NativeArray<Vector2>(spawnCountThisFrame, Allocator.Temp);
                for (var i = 0; i < objectPos.Length; i++)
                {
                    objectPos[i] = originPos;
                }

                CharacterSpawnUtils.Spawn(obj.gameObject, objectPos);
                spawnCount.count -= spawnCountThisFrame;
                obj.lastSpawnTime = Time.time;
            });
        }
    }
}
