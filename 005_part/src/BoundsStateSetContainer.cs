/// <summary>
/// Every update, assigns rectObject's WorldRectangle as the container of each direct child of
/// groupObject; each child must have a BoundsState. Unlike BoundsStateGetContainerFromParent, it
/// overwrites any existing container and does not reset state, so a change of container can show up
/// as an edge.
/// </summary>
public class BoundsStateSetContainer : AutoSystemData<BoundsStateSetContainer>
{
    public UnityEngine.GameObject rectObject;
    public UnityEngine.GameObject groupObject;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((BoundsStateSetContainer obj) =>
            {
                var boundsRect = obj.rectObject.GetComponent<WorldRectangle>();
                var groupTransform = obj.groupObject.transform;
                int childCount = groupTransform.childCount;
                for (int i = 0; i < childCount; i++)
                {
                    var child = groupTransform.GetChild(i).gameObject;
                    var boundsState = child.GetComponent<BoundsState>();
                    boundsState.containerBounds = boundsRect;
                }
            });
        }
    }
}
