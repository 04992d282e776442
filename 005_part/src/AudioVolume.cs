/// <summary>
/// Volume multiplier, default 1, that LoopingSound reads when it starts its sound.
/// </summary>
public class AudioVolume : AutoSystemData<AudioVolume> {
    public float volume = 1f;
}
