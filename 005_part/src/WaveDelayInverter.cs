/// <summary>
/// When enabled, reverses the delays so the latest targets start first.
/// </summary>
public class WaveDelayInverter : AutoSystemData<WaveDelayInverter> {
}
