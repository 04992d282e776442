public static class SpriteAnimationPlayerAudioUtils
{
    /// <summary>
    /// Plays the sound of a frame just shown, once per frame change.
    /// </summary>
    public static void DoFrameChangedAudio(SpriteAnimationPlayer player)
    {
        if (!player.frameChanged)
            return;
        player.frameChanged = false;
        if (player.currentFrame != null && player.currentFrame.sound)
            SoundInstanceUtils.Play(player.currentFrame.sound, player.gameObject);
    }
}
