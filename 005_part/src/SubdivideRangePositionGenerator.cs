/// <summary>
/// Holds the spacing wanted between values that the 1D generator spreads across a range.
/// </summary>
public class SubdivideRangePositionGenerator : AutoSystemData<SubdivideRangePositionGenerator>
{
    public float itemLength = 1f;
}
