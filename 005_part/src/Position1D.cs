/// <summary>
/// One scalar position, set by projection or velocity integration and copied into FloatValue.
/// </summary>
public class Position1D : AutoSystemData<Position1D>
{
    public float position;
}
