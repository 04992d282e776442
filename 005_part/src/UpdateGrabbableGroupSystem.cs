/// <summary>
/// Sets isAnyGrabbed when any listed grabbable is grabbed, stopping at the first; an empty list
/// gives false.
/// </summary>
public class UpdateGrabbableGroupSystem : SimpleSystem<GrabbableGroup>
{
    protected override void OnUpdateInstance(GrabbableGroup obj)
    {
        obj.isAnyGrabbed = false;
        for (var i = 0; i < obj.grabbables.Count; i++)
        {
            if (obj.grabbables[i].isGrabbed)
            {
                obj.isAnyGrabbed = true;
                break;
            }
        }
    }
}
