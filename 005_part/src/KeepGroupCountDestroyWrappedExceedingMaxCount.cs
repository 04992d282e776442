/*
 * Trims a group down to its target size. When the KeepGroupCount group has more children than
 * targetCount, this marks as many entries of this object's BoundsActionResults for destruction,
 * walking them in list order.
 */
using UnityEngine;

public class KeepGroupCountDestroyWrappedExceedingMaxCount : AutoSystemData<KeepGroupCountDestroyWrappedExceedingMaxCount>
{
    public GameObject keepGroupCountObject;

    public class Sys : SimpleSystem<KeepGroupCountDestroyWrappedExceedingMaxCount>
    {
        protected override void OnUpdateInstance(KeepGroupCountDestroyWrappedExceedingMaxCount obj)
        {
            var keepGroupCount = obj.keepGroupCountObject.GetComponent<KeepGroupCount>();
            
            int childCount = keepGroupCount.groupObject.transform.childCount;
            int targetCount = keepGroupCount.targetCount;

            // For example, 12 children with target 10 give 2 marks. A group at or below target
            // gives 0, and nothing is marked.
            int destroyCount = Mathf.Max(childCount - targetCount, 0);

            var results = obj.GetComponent<BoundsActionResults>();

            for (int i = 0; i < results.results.Count; i++)
            {
                if (destroyCount == 0)
                {
                    break;
                }

                var result = results.results[i];
                
                // Null or destroyed entries are skipped without using up a mark, so later entries
                // take their place.
                if (result)
                {
                    // This only sets the flag. The removal itself happens wherever DestroyState is
                    // handled.
                    result.GetComponent<DestroyState>().willBeDestroyed = true;
                    destroyCount--;
                }
            }
        }
    }
}
