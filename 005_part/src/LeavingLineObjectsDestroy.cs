/*
 * Marks every object in the resolved LeavingLineObjects list for destruction. If this object has
 * an IntValue, it adds one per object, so three leaving objects raise the count by three.
 */
using UnityEngine;

public class LeavingLineObjectsDestroy : AutoSystemData<LeavingLineObjectsDestroy>
{
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach<LeavingLineObjectsDestroy>(obj =>
            {
                // Uses the referenced tracker object if one is set, otherwise this object itself.
                var groupObject = LeavingLineObjectsReferenceUtils.GetLeavingLineListObject(obj.gameObject);

                var leavingLineTracker = groupObject.GetComponent<LeavingLineObjects>();
                
                var incrementOnExit = obj.GetComponent<IntValue>();

                // Exit
                for (int i = 0; i < leavingLineTracker.leavingObjects.Count; i++)
                {
                    DestroyStateUtils.MarkForDestroy(leavingLineTracker.leavingObjects[i]);

                    if (incrementOnExit)
                    {
                        incrementOnExit.value++;
                    }
                }
            });
        }
    }
}
