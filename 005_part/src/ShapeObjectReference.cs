using UnityEngine;

/// <summary>
/// Points at the object whose shape is tested.
/// </summary>
public class ShapeObjectReference : AutoSystemData<ShapeObjectReference>
{
    public GameObject shapeObject;
}
