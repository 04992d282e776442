using System;

/// <summary>
/// One queued play request of a SpriteAnimationPlayer.
/// </summary>
public class QueueItem
{
    public SpriteAnimation animation;
    public AnimationPlayDirection playDirection;
    public int startFrame;
    public Action onFinished;
}
