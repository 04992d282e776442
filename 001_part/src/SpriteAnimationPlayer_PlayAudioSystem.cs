/// <summary>
/// Plays the sound of each frame shown this tick.
/// </summary>
public class SpriteAnimationPlayer_PlayAudioSystem : FrameTickSystem<SpriteAnimationPlayer>
{
    protected override void OnUpdateInstance(SpriteAnimationPlayer obj)
    {
        SpriteAnimationPlayerAudioUtils.DoFrameChangedAudio(obj);
    }
}
