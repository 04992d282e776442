/*
 * Each update, for every spawner with a target group, finds characters in the group that are idle
 * with a stopped animation. It removes them from their character group, marks them for
 * destruction, and spawns replacements at their positions through CharacterSpawnUtils.Spawn.
 */
using Unity.Collections;
using UnityEngine;

public class CharacterReplaceIdleSpawner : AutoSystemData<CharacterReplaceIdleSpawner> {

	public class Sys : UpdateSystem {
        public override void OnUpdate() {
			ForEach((CharacterReplaceIdleSpawner obj, SpawnGroupTarget groupTarget) => {
				var positions = new NativeList<Vector2>(Allocator.Temp);
				var group = groupTarget.targetGroupObject.transform;
				for (int i = group.childCount-1; i >= 0; i--) {
					var c = group.GetChild(i).GetComponent<Character>();
					// Both conditions must hold. Children that are not Characters, or that are
					// still animating, are left alone.
					if (c && c.animationFsm.currentState is CharacterStateIdle && c.animationPlayer.isPlaying == false) {
						if (c.group) {
							CharacterGroupUtils.Remove(c.group, c);
						}
						c.gameObject.MarkForDestroy();
                        positions.Add(c.transform.position);
                        c.transform.position.DebugCircle(Vector3.forward, Color.red, 2f);
                    }
                }
            	// This is called even when no character qualified, with an empty list.
            	CharacterSpawnUtils.Spawn(obj.gameObject, positions);
                positions.Dispose();
			});
        }
    }
}
