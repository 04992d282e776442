/*
 * Lets an object point to another object that holds its positions list. GetPositionsList returns
 * that object, or the object itself when it has no reference.
 */
using UnityEngine;


public class PositionsListReference : AutoSystemData<PositionsListReference>
{
    public GameObject positionsListObject;
}

internal static class PositionsListReferenceUtils
{
    public static GameObject GetPositionsList(this GameObject gameObject)
    {
        var posListRef = gameObject.GetComponent<PositionsListReference>();
        if (!posListRef)
            return gameObject;

        return posListRef.positionsListObject;
    }
}
