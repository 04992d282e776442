/*
 * Spawns SpawnCount.count characters across the stream described by the direction object. Each one
 * is placed at normalizedPos along the stream's range and offset sideways at random, within plus
 * or minus the stream's maximum normal force. After CharacterSpawnUtils.Spawn fills the shared
 * instance list, each character faces along the stream, is reset to its run step, and has its
 * animation FSM switched immediately.
 */
using Unity.Collections;
using UnityEngine;

public class SpawnCharacterOnStream : AutoSystemData<SpawnCharacterOnStream> {

	public GameObject directionObject;
	public float normalizedPos;

	public class Sys : UpdateSystem {
		public override void OnUpdate() {
			ForEach((SpawnCharacterOnStream obj, SpawnCount spawnCount, SpawnGroupTarget targetGroup) => {
				var direction = obj.directionObject.GetComponent<Direction2D>();
				var rangeComp = obj.directionObject.GetComponent<FloatRangeComponent>();
				var normalMag = obj.directionObject.GetComponent<ForceBufferForce_Stream>().normalForceRange.max;
				var positions = new NativeList<Vector2>(Allocator.Temp);

				for (int i=0; i<spawnCount.count; i++) {
					var normal = (Vector2)mathutils.normal2d(direction.direction);
					// Unclamped, so a normalizedPos outside 0 to 1 places characters beyond the
					// range ends.
					var p = rangeComp.range.GetValueUnclamped(obj.normalizedPos);
					// For example, with normalMag 3 and Random.value 0.25, the offset is -3 + 6 ×
					// 0.25 = -1.5.
					var n = Mathf.Lerp(-normalMag, normalMag, Random.value);
					var pos = (Vector2)direction.transform.position + direction.direction * p + normal * n;
					positions.Add(pos);
				}
				// The count is consumed before spawning, so the request is handled once.
				spawnCount.count = 0;
				CharacterSpawnUtils.Spawn(obj.gameObject, positions, instances);

				for (int i=0; i<instances.Count; i++) {
					var c = instances[i].GetComponent<Character>();
					c.animationPlayerDirection.lookDirVector = direction.direction;
					c.ResetToRunStep();
					ComponentFSM.ChangeStateNow(c.animationFsm);
				}

				positions.Dispose();
			});
		}

		/// <summary>
		/// Shared by all spawners in this system and refilled by each Spawn call.
		/// </summary>
		static FastList<GameObject> instances = new FastList<GameObject>(32);
	}
}
