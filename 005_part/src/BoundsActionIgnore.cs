/// <summary>
/// Names one object that bounds actions on this object skip.
/// </summary>
public class BoundsActionIgnore : AutoSystemData<BoundsActionIgnore>
{
    public UnityEngine.GameObject targetObject;
}
