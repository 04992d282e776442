/// <summary>
/// Upper bound of the random extra delay added to every target.
/// </summary>
public class WaveDelayRandomize : AutoSystemData<WaveDelayRandomize> {
    public float randomDelay = 0.3f;
}
