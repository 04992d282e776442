/*
 * Adds the added and removed owners reported by the change collector to running totals. It
 * publishes the added total to the IntValue on the same object. The totals are never reset here,
 * so an object that leaves and enters again is counted again.
 */
using UnityEngine;

public class TriggerColliderOwnerChangeCounter : AutoSystemData<TriggerColliderOwnerChangeCounter>
{
    internal int addedCount = 0;
    internal int removedCount = 0;

    public class Sys : SimpleSystem<TriggerColliderOwnerChangeCounter>
    {
        protected override void OnUpdateInstance(TriggerColliderOwnerChangeCounter obj)
        {
            var collector = obj.GetComponent<TriggerColliderOwnerChangeCollector>();
            obj.addedCount += collector.addedObjects.Count;
            obj.removedCount += collector.removedObjects.Count;
            obj.GetComponent<IntValue>().value = obj.addedCount;
        }
    }
}
