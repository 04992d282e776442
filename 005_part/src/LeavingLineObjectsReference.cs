/*
 * Lets a system find its LeavingLineObjects tracker on another object: GetLeavingLineListObject
 * returns trackerObject when the reference component exists.
 */
using UnityEngine;

public class LeavingLineObjectsReference : AutoSystemData<LeavingLineObjectsReference>
{
    public GameObject trackerObject;
}

internal static class LeavingLineObjectsReferenceUtils
{
    public static GameObject GetLeavingLineListObject(GameObject obj)
    {
        var reference = obj.GetComponent<LeavingLineObjectsReference>();
        
        // Without the component, the caller's own object is treated as the tracker.
        if (!reference)
            return obj.gameObject;

        return reference.trackerObject;
    }
}
