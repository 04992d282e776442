
/// <summary>
/// Each update, GroupItem.groupObject is set to the transform parent's game object, so the recorded
/// group follows the hierarchy. A parent must exist.
/// </summary>
public class GroupItemFromTransformParent : AutoSystemData<GroupItemFromTransformParent>
{
    public class Sys : SimpleSystem<GroupItemFromTransformParent>
    {
        protected override void OnUpdateInstance(GroupItemFromTransformParent obj)
        {
            obj.GetComponent<GroupItem>().groupObject = obj.transform.parent.gameObject;
        }
    }
}
