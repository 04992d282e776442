/// <summary>
/// Picks the object that bounds actions check, or with isGroup its direct children.
/// </summary>
public class BoundsActionTarget : AutoSystemData<BoundsActionTarget>
{
    public UnityEngine.GameObject targetObject;
    public bool isGroup;
}
