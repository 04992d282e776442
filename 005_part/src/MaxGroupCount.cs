/*
 * Caps a spawner's SpawnCount so that the existing members of its target group plus the pending
 * spawns do not exceed maxCount.
 */
using UnityEngine;
public class MaxGroupCount : AutoSystemData<MaxGroupCount>
{
    public GameObject spawnerObject;

    public int maxCount = 1;

    public class Sys : SimpleSystem<MaxGroupCount>
    {
        protected override void OnUpdateInstance(MaxGroupCount obj)
        {
            var target = obj.spawnerObject.GetComponent<SpawnGroupTarget>();
            
            var spawner = obj.spawnerObject.GetComponent<SpawnCount>();

            // Example: 3 children, a count of 2 and a maxCount of 4 give an excess of 1, which
            // leaves a count of 1.
            var overLimitCount = Mathf.Max(target.targetGroupObject.transform.childCount + spawner.count - obj.maxCount, 0);

            spawner.count -= overLimitCount;
        }
    }
}
