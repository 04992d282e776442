/// <summary>
/// Holds one int as a component for other code to read.
/// </summary>
public class IntValue : AutoSystemData<IntValue>
{
  public int value;
}
