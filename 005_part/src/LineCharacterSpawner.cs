/*
 * Two systems feed 1D positions to LineCharacterSpawnerUtils.Spawn. LineCharacterSpawner spawns
 * SpawnCount.count characters, all at the spawner's Position1D (or 0 without one), then zeroes the
 * count. The positions-list variant spawns one character per entry of the spawner's Position1DList
 * and then empties it. In both cases each request is consumed once.
 */
using Unity.Collections;
using UnityEngine;

public class LineCharacterSpawner : AutoSystemData<LineCharacterSpawner> {

	public class Sys : UpdateSystem {
        public override void OnUpdate() {
        	ForEach((LineCharacterSpawner obj, SpawnCount spawnCount) => {

                // A negative count returns without being reset. Zero passes through, spawns
                // nothing and stays zero.
                if (spawnCount.count < 0) {
                    return;
                }

                var spawnerObject = obj.gameObject;
                var position = 0f;
                var positionComp = obj.GetComponent<Position1D>();
                if (positionComp) {
                    position = positionComp.position;
                }
                
                // Every entry holds the same position, so all characters of one request start
                // stacked at one point.
                var positions = new NativeArray<float>(spawnCount.count, Allocator.Temp);
                for (int i = 0; i < positions.Length; i++) {
                    positions[i] = position;
                }

                LineCharacterSpawnerUtils.Spawn(spawnerObject, positions);

                // The count is consumed so the same request does not spawn again next update.
                spawnCount.count = 0;

                positions.Dispose();
            });
        }
    }
}

public class LineCharacterSpawnerFromPositionsList : AutoSystemData<LineCharacterSpawnerFromPositionsList> {

	public class Sys : UpdateSystem {
        public override void OnUpdate() {
        	ForEach((LineCharacterSpawnerFromPositionsList obj) => {
                var spawnerObject = obj.gameObject;
                var positionList = spawnerObject.GetPositionsList().GetComponent<Position1DList>();

                LineCharacterSpawnerUtils.Spawn(spawnerObject, positionList.positions);

                // The list is cleared after spawning, so the same positions are not spawned again
                // next update.
                positionList.positions.Clear();
            });
        }
    }
}
