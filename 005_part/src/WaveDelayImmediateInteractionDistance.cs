/// <summary>
/// Distance subtracted before from-point and linear delays, so nearby targets start at once.
/// </summary>
public class WaveDelayImmediateInteractionDistance : AutoSystemData<WaveDelayImmediateInteractionDistance> {
    public float distance = 2f;
}
