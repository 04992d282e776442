/*
 * Walks a spawner's Position2DList in order, spawning up to SpawnCount.count characters per update
 * at the next unused positions. currPosId keeps track of progress across updates. Once it reaches
 * the end of the list, the spawner does nothing more and pending counts are left untouched.
 */
using Unity.Collections;
using UnityEngine;

public class SpawnCharactersFromPositionsAndSpawnCount : AutoSystemData<SpawnCharactersFromPositionsAndSpawnCount> {
	
	/// <summary>
	/// Index of the next position to use. It only grows.
	/// </summary>
	int currPosId;
	
	public class Sys : SimpleSystem<SpawnCharactersFromPositionsAndSpawnCount> {
        protected override void OnUpdateInstance(SpawnCharactersFromPositionsAndSpawnCount obj) {
			var positionsComp = obj.gameObject.GetPositionsList().GetComponent<Position2DList>();
            var spawnCounter = obj.GetComponent<SpawnCount>();

            if (obj.currPosId >= positionsComp.positions.Length) {
                return;
            }

            var spawnParameters = new NativeList<Vector2>(Allocator.Temp);
            // For example, with 5 positions, currPosId at 3 and a count of 4, positions 3 and 4
            // are spawned and the loop stops.
            for (int i = 0; i < spawnCounter.count; i++) {
            	var p = positionsComp.positions[obj.currPosId];
                spawnParameters.Add(p);
                obj.currPosId++;
                if (obj.currPosId >= positionsComp.positions.Length) {
                    break;
                }
            }

            // The full count is consumed even if the list ran out early.
            spawnCounter.count = 0;

            CharacterSpawnUtils.Spawn(obj.gameObject, spawnParameters);
            spawnParameters.Dispose();
        }
    }
}
