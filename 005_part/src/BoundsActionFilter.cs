/// <summary>
/// Limits bounds actions to objects that are out past at least one flagged side.
/// </summary>
public class BoundsActionFilter : AutoSystemData<BoundsActionFilter>
{
    public bool outXMin;
    public bool outXMax;
    public bool outYMin;
    public bool outYMax;
}
