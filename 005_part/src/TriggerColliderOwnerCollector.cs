/*
 * Turns the colliders overlapping this object's trigger into a list of the objects that own them,
 * and keeps the previous frame's list for change detection. A collider's owner is the target of
 * its TriggerColliderOwnerReference if it has one. Otherwise it is the object of the attached
 * rigidbody, or else the collider's own object.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerColliderOwnerCollector : AutoSystemData<TriggerColliderOwnerCollector>
{
    internal List<GameObject> prevObjects = new List<GameObject>();
    internal List<GameObject> objects = new List<GameObject>();

    public class Sys : SimpleSystem<TriggerColliderOwnerCollector>
    {
        protected override void OnUpdateInstance(TriggerColliderOwnerCollector obj)
        {
            var triggerOverlapCollector = obj.GetComponent<TriggerOverlapCollector>();

            //Merge lists
            obj.prevObjects.Clear();
            // Copies last frame's owners into prevObjects, which was just cleared, before objects
            // is rebuilt. This copy is what lets the change collector compare the two lists.
            obj.prevObjects.AddRangeNonAlloc(obj.objects);
            // The same tempList is reused on every update. It can repeat an owner when several of
            // that owner's colliders overlap, and KeepUniqueItems below produces objects from it.
            tempList.Clear();
            for (var i = 0; i < triggerOverlapCollector.colliders.Count; i++)
            {
                var collider2D = triggerOverlapCollector.colliders[i];
                var colliderOwner = collider2D.GetComponent<TriggerColliderOwnerReference>();
                GameObject owner;
                if (colliderOwner == null)
                {
                    owner = collider2D.attachedRigidbody != null ? collider2D.attachedRigidbody.gameObject : collider2D.gameObject;
                }
                else
                {
                    owner = colliderOwner.ownerObject;
                }
                tempList.Add(owner);
            }

            ListMergeUtils<GameObject>.KeepUniqueItems(tempList, obj.objects);
        }

        private List<GameObject> tempList = new List<GameObject>();
    }
}
