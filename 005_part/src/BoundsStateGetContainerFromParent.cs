/// <summary>
/// Fills a missing containerBounds on the sibling BoundsState with the nearest WorldRectangle found
/// on the parent or its ancestors. This runs when the object is enabled and again on every update
/// until a rectangle is found.
/// </summary>
public class BoundsStateGetContainerFromParent : AutoSystemData<BoundsStateGetContainerFromParent>
{
    public class UpdateSys : SimpleSystem<BoundsStateGetContainerFromParent>
    {
        protected override void OnUpdateInstance(BoundsStateGetContainerFromParent obj)
        {
            BoundsStateGetContainerFromParentUtils.GetContainerBoundsFromParent(obj);
        }
    }

    public class ReactiveSys : ReactiveEnableSystem<BoundsStateGetContainerFromParent>
    {
        protected override void OnEnable(BoundsStateGetContainerFromParent obj)
        {
            BoundsStateGetContainerFromParentUtils.GetContainerBoundsFromParent(obj);
        }
    }
}

static class BoundsStateGetContainerFromParentUtils
{
    /// <summary>
    /// Acts only while containerBounds is unset, so an assigned container is never replaced. The
    /// search starts at the parent, which skips the object's own WorldRectangle. After assigning,
    /// ResetState makes the new container's in/out result the baseline, with no edge.
    /// </summary>
    public static void GetContainerBoundsFromParent(BoundsStateGetContainerFromParent obj)
    {
        var boundsState = obj.GetComponent<BoundsState>();

        if (!boundsState.containerBounds)
        {
            var parent = obj.transform.parent;
            if (!parent)
            {
                return;
            }

            var boundsInParent = parent.GetComponentInParent<WorldRectangle>();
            if (boundsInParent)
            {
                boundsState.containerBounds = boundsInParent;
                BoundsStateUtils.ResetState(boundsState);
            }
        }
    }
}
