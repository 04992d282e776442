/*
 * Copies the running count of added owners from the TriggerColliderOwnerChangeCounter into the
 * IntValue on the same object each update.
 */
using UnityEngine;

public class TriggerColliderOwnerChangeCounterToIntValue : AutoSystemData<TriggerColliderOwnerChangeCounterToIntValue>
{
    public class Sys : SimpleSystem<TriggerColliderOwnerChangeCounterToIntValue>
    {
        protected override void OnUpdateInstance(TriggerColliderOwnerChangeCounterToIntValue obj)
        {
            var counter = obj.GetComponent<TriggerColliderOwnerChangeCounter>();
            obj.GetComponent<IntValue>().value = counter.addedCount;
        }
    }
}
