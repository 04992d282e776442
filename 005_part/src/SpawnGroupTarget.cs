/*
 * Names the group object whose transform parents spawned characters.
 */
using UnityEngine;

public class SpawnGroupTarget : AutoSystemData<SpawnGroupTarget> {
	public GameObject targetGroupObject;
}
