/// <summary>
/// Commits a pending state change by copying targetState into currentState and restarting the state
/// timer. The other change systems must run before it in the same frame.
/// </summary>
public class SwimCharacterChangeStateSystem : SimpleSystem<SwimCharacterState>
{
    protected override void OnUpdateInstance(SwimCharacterState obj)
    {
        if (obj.targetState == obj.currentState)
        {
            return;
        }

        obj.currentStateTime = 0;
        obj.currentState = obj.targetState;
    }
}
