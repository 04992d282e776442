/// <summary>
/// Its value divides the camera zoom to give the factor the screen rect is scaled by.
/// </summary>
public class WorldRectangleFromScreenManualScale : AutoSystemData<WorldRectangleFromScreenManualScale>
{
    public float manualScaleFactor = 1;
}
