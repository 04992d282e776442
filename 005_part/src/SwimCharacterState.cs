/// <summary>
/// Holds a swim character's current and pending state, plus the seconds spent in the current state.
/// Systems request a change by setting targetState, and the change systems commit it.
/// </summary>
public class SwimCharacterState : AutoSystemData<SwimCharacterState>
{
    public State currentState;
    public State targetState;
    public float currentStateTime;

    public enum State
    {
        None,
        Falling,
        Swimming,
        PrepareForDivingUp,
        StartDivingDown,
        Diving,
        AppearFromDiving,
        FallDive,
    }
}
