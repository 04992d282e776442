/// <summary>
/// Holds one float as a component for other code to read.
/// </summary>
public class FloatValue : AutoSystemData<FloatValue>
{
  public float value;
}
