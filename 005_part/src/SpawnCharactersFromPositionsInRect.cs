/*
 * Each update, splits a spawner's Position2DList into positions inside and outside the rect
 * object's WorldRectangle. Characters are spawned at the inside positions, and only the outside
 * ones are written back to the list. Each position is therefore spawned once, when it first falls
 * inside the rect. The filter job is scheduled and completed right away, so its results are ready
 * before Spawn reads them.
 */
using Unity.Collections;
using Unity.Jobs;
using UnityEngine;

public class SpawnCharactersFromPositionsInRect : AutoSystemData<SpawnCharactersFromPositionsInRect> {
	
	public GameObject rectObject;
	
	public class Sys : UpdateSystem {
        public override void OnUpdate() {
        	ForEach((SpawnCharactersFromPositionsInRect obj) => {
				var positionsComp = obj.gameObject.GetPositionsList().GetComponent<Position2DList>();
				// TempJob allocation is used because these lists are handed to a job.
				var insidePositions = new NativeList<Vector2>(Allocator.TempJob);
                var outsidePositions = new NativeList<Vector2>(Allocator.TempJob);

                var job = new FilterPositionsInRectJob {
					positions = positionsComp.positions,
                    insidePositions = insidePositions,
                    outsidePositions = outsidePositions,
					rect = obj.rectObject.GetComponent<WorldRectangle>().rect
				};
				var handle = job.Schedule();
				handle.Complete();

    			CharacterSpawnUtils.Spawn(obj.gameObject, insidePositions);

                insidePositions.Dispose();
                outsidePositions.Dispose();
            });
        }
    }

	struct FilterPositionsInRectJob : IJob {
		public NativeList<Vector2> positions;
		public NativeList<Vector2> insidePositions;
        public NativeList<Vector2> outsidePositions;
		public Rect rect;
		public void Execute() {
			// Cleared first so results only reflect this run.
			insidePositions.Clear();
            outsidePositions.Clear();
            for (int i = 0; i < positions.Length; i++) {
				var p = positions[i];
				if (rect.Contains(p)) {
					insidePositions.Add(p);
				} else {
                    outsidePositions.Add(p);
                }
            }
            // The source list is rebuilt from the outside positions, keeping their order.
            positions.Clear();
            for (int i = 0; i < outsidePositions.Length; i++) {
                positions.Add(outsidePositions[i]);
            }
        }
	}
}
