/*
 * Sets the SpawnCount to how many members are still needed to reach targetCount, counting both the
 * current children of groupObject and the entries in an optional Position2DList.
 */
using UnityEngine;
public class KeepGroupCount : AutoSystemData<KeepGroupCount>
{
    public int targetCount;

    public GameObject groupObject;

    public class Sys : SimpleSystem<KeepGroupCount>
    {
        protected override void OnUpdateInstance(KeepGroupCount obj)
        {
            var currSpawnCount = obj.GetComponent<SpawnCount>();

            if (!currSpawnCount)
            {
                return;
            }

            var currPosList = 0;
            var posListComp = obj.GetComponent<Position2DList>();
            if (posListComp)
            {
                currPosList = posListComp.positions.Length;
            }

            var currCount = obj.groupObject.transform.childCount;

            // Example: a target of 10 with 6 children and 3 listed positions gives 1. An overshoot
            // clamps to 0.
            currSpawnCount.count = Mathf.Max(0, obj.targetCount - currCount - currPosList);
        }
    }
}
