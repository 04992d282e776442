/*
 * Spawns SpawnCount.count characters per update along the top edge of the wrap rectangle.
 * currPosId keeps increasing across updates and is passed, together with the rect's height, to
 * Position2DGeneratorUtils.GetPositionInfiniteY.
 */
using Unity.Collections;
using UnityEngine;

public class SpawnCharactersFromWrappedPositions : AutoSystemData<SpawnCharactersFromWrappedPositions> {
    
    public GameObject wrapBoundsObject;

    /// <summary>
    /// Running index into the generated sequence, kept between updates.
    /// </summary>
    int currPosId;
    
    public class Sys : SimpleSystem<SpawnCharactersFromWrappedPositions> {
        protected override void OnUpdateInstance(SpawnCharactersFromWrappedPositions obj) {
            var positionsComp = obj.gameObject.GetPositionsList().GetComponent<Position2DList>();
            var spawnCounter = obj.GetComponent<SpawnCount>();
            var wrapBounds = obj.wrapBoundsObject.GetComponent<WorldRectangle>();

            var spawnParameters = new NativeList<Vector2>(Allocator.Temp);
            for (int i = 0; i < spawnCounter.count; i++) {
                var p = Position2DGeneratorUtils.GetPositionInfiniteY(positionsComp.positions, wrapBounds.rect.height, obj.currPosId);
                // Only x of the generated position is kept. Every spawn starts at the rect's top
                // edge.
                var p2 = new Vector2(p.x, wrapBounds.rect.yMax);
                spawnParameters.Add(p2);
                obj.currPosId++;
            }

            // The count is consumed so each request spawns once.
            spawnCounter.count = 0;

            CharacterSpawnUtils.Spawn(obj.gameObject, spawnParameters);
            spawnParameters.Dispose();
        }
    }
}
