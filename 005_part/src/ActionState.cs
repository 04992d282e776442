/// <summary>
/// Tracks an action's Idle, Requested or Running state and counts starts and finishes.
/// </summary>
public class ActionState : AutoSystemData<ActionState>
{
  public State state;
  public int startCount;
  public int finishCount;

  public enum State
  {
    Idle,
    Requested,
    Running,
  }
}
