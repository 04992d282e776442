/// <summary>
/// Raises water-surface effect flags for specific changes from the current state to the pending
/// state. It raises a splash when a fall enters the water and a plunge when a dive starts. It
/// raises an appear effect when a character surfaces from a fall dive or from diving. Other changes
/// set nothing, and this system only sets flags to true.
/// </summary>
public class SwimCharacterChangeStateSplashSystem : SimpleSystem<SwimCharacterState>
{
    protected override void OnUpdateInstance(SwimCharacterState obj)
    {
        if (obj.targetState == obj.currentState)
        {
            return;
        }

        var waterSurfaceSplashState = obj.GetComponent<WaterSurfaceSplashState>();
        if (obj.currentState == SwimCharacterState.State.Falling && obj.targetState == SwimCharacterState.State.FallDive)
        {
            waterSurfaceSplashState.triggerSplash = true;
        }

        if (obj.currentState == SwimCharacterState.State.StartDivingDown && obj.targetState == SwimCharacterState.State.Diving)
        {
            waterSurfaceSplashState.triggerPlunge = true;
        }

        if (obj.currentState == SwimCharacterState.State.FallDive && obj.targetState == SwimCharacterState.State.Swimming)
        {
            waterSurfaceSplashState.triggerAppear = true;
        }

        if (obj.currentState == SwimCharacterState.State.AppearFromDiving && obj.targetState == SwimCharacterState.State.Swimming)
        {
            waterSurfaceSplashState.triggerAppear = true;
        }
    }
}
