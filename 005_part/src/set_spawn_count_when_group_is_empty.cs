/*
 * Each update, raises the spawner's count to 1 when its target group object has no children and
 * the count is zero or below.
 */
using UnityEngine;

public class SetSpawnCountWhenGroupIsEmpty : AutoSystemData<SetSpawnCountWhenGroupIsEmpty> {
public GameObject spawnerObject;
public class Sys : SimpleSystem<SetSpawnCountWhenGroupIsEmpty> {
protected override void OnUpdateInstance(SetSpawnCountWhenGroupIsEmpty obj) {
SpawnCount spawnCount = obj.spawnerObject.GetComponent<SpawnCount>();
GameObject targetObj = obj.spawnerObject.GetComponent<SpawnGroupTarget>().targetGroupObject;
if (targetObj.transform.childCount == 0 && spawnCount.count <= 0) {
spawnCount.count = 1;
}}}}
