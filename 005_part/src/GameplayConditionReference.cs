/*
 * Lets an object redirect its BoolValue lookup to another object through a BoolValueReference.
 */
using UnityEngine;

public class BoolValueReference : AutoSystemData<BoolValueReference>
{
    public GameObject boolValueObject;
}

public static class BoolValueReferenceUtils
{
    public static GameObject GetBoolValueReferenceObject(GameObject obj)
    {
        var reference = obj.GetComponent<BoolValueReference>();
        // With no reference component, the object's own BoolValue is used.
        if (!reference)
        {
            return obj;
        }

        return reference.boolValueObject;
    }
}
