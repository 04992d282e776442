/*
 * Each update feeds the IntValue from sourceObject into this object's SpawnCount, either
 * overwriting it or adding to it depending on mode.
 */
using UnityEngine;
public class IntValueToSpawnCount : AutoSystemData<IntValueToSpawnCount>
{
    public GameObject sourceObject;

    public Mode mode;
    public enum Mode
    {
        Set,
        Add,
    }

    public class Sys : SimpleSystem<IntValueToSpawnCount>
    {
        protected override void OnUpdateInstance(IntValueToSpawnCount obj)
        {
            var intValue = obj.sourceObject.GetComponent<IntValue>();

            var spawnCount = obj.GetComponent<SpawnCount>();

            if(obj.mode == Mode.Set)
            {
                spawnCount.count = intValue.value;
            }
            else
            {
                // Add runs on every update, so a source value of 2 adds 2 per frame, not just
                // once.
                spawnCount.count += intValue.value;
            }
        }
    }
}
