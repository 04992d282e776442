/*
 * Spawns a spawner's characters from the first available source. It uses the Position2DList if
 * present. Otherwise it uses SpawnCount.count copies of the spawner's position and then zeroes the
 * count. Otherwise it spawns one character at the spawner's position.
 */
using Unity.Collections;
using UnityEngine;

public class SpawnCharactersFromPositions_Setup : AutoSystemData<SpawnCharactersFromPositions_Setup> {
	
	public class Sys : UpdateSystem {
        public override void OnUpdate() {
        	ForEach((SpawnCharactersFromPositions_Setup obj) => {
				var positionsComp = obj.gameObject.GetPositionsList().GetComponent<Position2DList>();
                var n = obj.GetComponent<SpawnCount>();
                // The positions list takes priority over the spawn count when both exist.
                if (positionsComp) {
                	var positions = positionsComp.positions;
    				CharacterSpawnUtils.Spawn(obj.gameObject, positions);
                } else if (n) {
                        // A count of 0 produces an empty array, so nothing spawns.
                        var positions = new NativeArray<Vector2>(n.count, Allocator.Temp);
                        for (int i = 0; i < n.count; i++) {
                                positions[i] = obj.transform.position;
                        }
                        n.count = 0;
                        CharacterSpawnUtils.Spawn(obj.gameObject, positions);
                        positions.Dispose();
                } else {
                        CharacterSpawnUtils.Spawn(obj.gameObject, obj.transform.position);
                }
            });
        }
    }
}
