/*
 * Spawns a character at every position in the spawner's Position2DList on each update it runs. The
 * list is neither consumed nor cleared here.
 */
using Unity.Collections;
using UnityEngine;

public class SpawnCharactersFromPositions_EnterScene : AutoSystemData<SpawnCharactersFromPositions_EnterScene> {
	
	public class Sys : UpdateSystem {
        public override void OnUpdate() {
        	ForEach((SpawnCharactersFromPositions_EnterScene obj) => {
        		var positions = obj.gameObject.GetPositionsList().GetComponent<Position2DList>().positions;
    			CharacterSpawnUtils.Spawn(obj.gameObject, positions);
            });
        }
    }
}
