/*
 * Each update, compares the owner list of the TriggerColliderOwnerCollector on the same object
 * with that collector's previous list. It fills addedObjects and removedObjects with the
 * differences. It must run after the collector has rebuilt its lists in the same frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerColliderOwnerChangeCollector : AutoSystemData<TriggerColliderOwnerChangeCollector>
{
    internal List<GameObject> addedObjects = new List<GameObject>();
    internal List<GameObject> removedObjects = new List<GameObject>();

    public class Sys : SimpleSystem<TriggerColliderOwnerChangeCollector>
    {
        protected override void OnUpdateInstance(TriggerColliderOwnerChangeCollector obj)
        {
            var collector = obj.GetComponent<TriggerColliderOwnerCollector>();
            ListMergeUtils<GameObject>.ExtractAddedAndRemoved(collector.objects, collector.prevObjects, obj.addedObjects, obj.removedObjects);
        }
    }
}
