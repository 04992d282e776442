/// <summary>
/// While the AutoReset on the same object is resetting, calls ObjectFSMUtils.ChangeToState with
/// uiLoadingState on every update.
/// </summary>
public class ChangeUIStateWhenAutoResetting : AutoSystemData<ChangeUIStateWhenAutoResetting>
{
    public UnityEngine.GameObject uiLoadingState;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((ChangeUIStateWhenAutoResetting obj, AutoReset autoReset) =>
            {
                if (autoReset.isResetting)
                {
                    ObjectFSMUtils.ChangeToState(obj.uiLoadingState);
                }
            });
        }
    }
}
