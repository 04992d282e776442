/// <summary>
/// Collects the objects a bounds action affected on this object; ClearSys empties the list each
/// update so counts don't carry over.
/// </summary>
public class BoundsActionResults : AutoSystemData<BoundsActionResults>
{
    internal System.Collections.Generic.List<UnityEngine.GameObject> results = new System.Collections.Generic.List<UnityEngine.GameObject>();

    public class ClearSys : SimpleSystem<BoundsActionResults>
    {
        protected override void OnUpdateInstance(BoundsActionResults obj)
        {
            obj.results.Clear();
        }
    }
}
