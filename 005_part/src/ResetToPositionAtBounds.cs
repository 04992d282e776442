/// <summary>
/// Rectangle, relative to this object's position, where out-of-bounds targets are placed.
/// </summary>
public class ResetToPositionAtBounds : AutoSystemData<ResetToPositionAtBounds>
{
    public UnityEngine.Rect rectangle;
}
