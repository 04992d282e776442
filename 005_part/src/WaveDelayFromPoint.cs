/// <summary>
/// Speed dividing each target's straight-line distance from the source into its delay.
/// </summary>
public class WaveDelayFromPoint : AutoSystemData<WaveDelayFromPoint> {
    public float speed = 50f;
}
