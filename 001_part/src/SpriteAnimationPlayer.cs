using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays SpriteAnimations frame by frame, one frame step per frameLengthInTicks animation ticks,
/// from a queue of play requests. The SpriteAnimationPlayer_* systems step it each tick; requests
/// made during a tick (isTickActive) wait in the animationToPlay* fields until the tick plays them.
/// </summary>
public class SpriteAnimationPlayer : AutoSystemData<SpriteAnimationPlayer>
{
    /// <summary>
    /// What a finished animation does when no queue item follows: play again, stay on its last
    /// frame, or leave the player empty until its owner gives the next one.
    /// </summary>
    public enum EndMode
    {
        Loop,
        Hold,
        WaitForAllUnits,
    }

    /// <summary>
    /// What happens past the last queue item: wrap to the first item, empty the queue, or play
    /// the last item again.
    /// </summary>
    public enum QueueEndMode
    {
        LoopClear,
        Clear,
        ReplayLast,
    }

    public bool debug;
    public bool isPlaying = true;
    public EndMode endMode = EndMode.Hold;
    public QueueEndMode queueEndMode = QueueEndMode.Clear;

    [NonSerialized] public SpriteAnimationMovement movementComponent;
    [NonSerialized] public SpriteAnimationDirection directionComponent;
    [NonSerialized] public SpriteAnimationRendering renderingComponent;
    [NonSerialized] public SpriteAnimationPlayerEvents eventComponent;

    [NonSerialized] public SpriteAnimation currentAnim;
    [NonSerialized] public SpriteAnimationFrame currentFrame;
    [NonSerialized] public int currentFrameId;
    [NonSerialized] public AnimationPlayDirection playDirection = AnimationPlayDirection.Forward;
    [NonSerialized] public List<QueueItem> animQueue = new List<QueueItem>();
    [NonSerialized] public int currentQueueItemId = -1;
    [NonSerialized] public Action onFinishCurrentAnim;
    /// <summary>
    /// The animation that ended on this tick, until the next tick.
    /// </summary>
    [NonSerialized] public SpriteAnimation finishedAnimation;

    [NonSerialized] public bool animationToPlayIsQueued;
    [NonSerialized] public SpriteAnimation animationToPlay;
    [NonSerialized] public AnimationPlayDirection animationToPlayDirection = AnimationPlayDirection.Forward;
    [NonSerialized] public int animationToPlayStartFrame;
    [NonSerialized] public Action animationToPlayOnFinish;

    [NonSerialized] public bool isTickActive;
    [NonSerialized] public int skipFramesLeft;
    [NonSerialized] public bool frameChanged;
    /// <summary>
    /// Set when this tick stepped to another frame, so the late update moves by that frame.
    /// </summary>
    [NonSerialized] public bool frameStepped;

    public event Action<int> OnAnimationEvent;
    public event Action AfterObjectMove;

    public void SendAnimationEvent(int globalEventId)
    {
        OnAnimationEvent?.Invoke(globalEventId);
    }

    public void SendAfterObjectMoveEvent()
    {
        AfterObjectMove?.Invoke();
    }
}
