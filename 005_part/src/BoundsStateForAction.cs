/// <summary>
/// Per-update flag set by BoundsAction_WriteState; ResetSys clears it on every object each update.
/// </summary>
public class BoundsStateForAction : AutoSystemData<BoundsStateForAction>
{
    public bool isOutOfBoundsForAction;

    public class ResetSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((BoundsStateForAction obj) =>
            {
                obj.isOutOfBoundsForAction = false;
            });
        }
    }
}
