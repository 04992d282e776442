/// <summary>
/// Places a character that has not yet entered any state. When its pending state is Falling, the
/// body is reset at rest at height 30, far above the surface, and falls in. Any other pending state
/// leaves the body as it is.
/// </summary>
public class SwimCharacterInitSystem : SimpleSystem<SwimCharacterState>
{
    protected override void OnUpdateInstance(SwimCharacterState obj)
    {
        if (obj.currentState != SwimCharacterState.State.None)
        {
            return;
        }
        var physics = obj.GetComponent<SwimCharacterPhysics>();
        switch (obj.targetState)
        {
            case SwimCharacterState.State.Falling:
                SwimCharacterPhysicsUtils.ResetAtPos(physics, 30);
                break;
        }
    }
}
