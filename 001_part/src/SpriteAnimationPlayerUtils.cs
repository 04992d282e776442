/*
 * Extension and helper methods that run a SpriteAnimationPlayer's queue and playback. The public
 * AddToQueue and ClearAndPlay overloads fill in defaults and lead to AddToQueueInternal and
 * PlayInternal. PlayInternal stores a pending request in the animationToPlay fields, and
 * PlayInternalNow applies it at once when no tick is active; otherwise the request stays pending.
 * Applying a request sets the current animation, frame and skip count, sends the frame's events
 * and moves the object according to the movement mode. currentQueueItemId indexes animQueue, with
 * -1 meaning before the first item.
 */
using System;
using UnityEngine;

public static class SpriteAnimationPlayerUtils
{
    public static void AddToQueue(this SpriteAnimationPlayer spriteAnimationPlayer, SpriteAnimation anim, Action onFinish)
    {
        AddToQueue(spriteAnimationPlayer, anim, 0, onFinish);
    }

    public static void AddToQueue(this SpriteAnimationPlayer spriteAnimationPlayer, SpriteAnimation anim, int startFrame = 0,
        Action onFinish = null)
    {
        AddToQueue(spriteAnimationPlayer, anim, AnimationPlayDirection.Forward, startFrame: startFrame,
            onFinished: onFinish);
    }

    public static void AddToQueue(this SpriteAnimationPlayer spriteAnimationPlayer, SpriteAnimation anim,
        AnimationPlayDirection playDirection, int startFrame = 0,
        Action onFinished = null)
    {
        AddToQueueInternal(spriteAnimationPlayer, anim, playDirection, startFrame, onFinished);
    }


    /// <summary>
    /// Empties the queue and plays a null animation with start frame 0. This leaves no current
    /// animation, frame id 0 and a null current frame.
    /// </summary>
    public static void Clear(this SpriteAnimationPlayer spriteAnimationPlayer)
    {
        ClearAndPlay(spriteAnimationPlayer, null, null);
    }


    public static void ClearAndPlay(this SpriteAnimationPlayer spriteAnimationPlayer, SpriteAnimation anim,
        Action onFinish = null)
    {
        ClearAndPlay(spriteAnimationPlayer, anim, 0, onFinish);
    }

    public static void ClearAndPlay(this SpriteAnimationPlayer spriteAnimationPlayer, SpriteAnimation anim,
        int startFrame, Action onFinish = null)
    {
        ClearAndPlay(spriteAnimationPlayer, anim, AnimationPlayDirection.Forward, startFrame, onFinish: onFinish);
    }

    /// <summary>
    /// startFrame reaches PlayInternal as given, so the -1 rule that picks the last frame for
    /// backward play applies only if -1 is passed. The queue is cleared first, so this animation
    /// plays outside the queue.
    /// </summary>
    public static void ClearAndPlay(this SpriteAnimationPlayer spriteAnimationPlayer, SpriteAnimation anim,
        AnimationPlayDirection playDirection, int startFrame, Action onFinish = null)
    {
        ClearQueue(spriteAnimationPlayer);
        PlayInternal(spriteAnimationPlayer, anim, playDirection, startFrame, onFinish);
    }


    /// <summary>
    /// Base name of the animation that will be playing once the queue runs out, or empty when there
    /// is none.
    /// </summary>
    public static string GetQueueEndAnimBaseName(this SpriteAnimationPlayer spriteAnimationPlayer)
    {
        var anim = GetQueueEndAnim(spriteAnimationPlayer);
        if (!anim)
            return string.Empty;
        return anim.baseName;
    }

    /// <summary>
    /// With an empty queue the current animation counts as the last one; otherwise the last queued
    /// item's animation is returned, which is null if a null animation was queued.
    /// </summary>
    public static SpriteAnimation GetQueueEndAnim(SpriteAnimationPlayer spriteAnimationPlayer)
    {
        if (spriteAnimationPlayer.animQueue.Count <= 0)
            return spriteAnimationPlayer.currentAnim;
        return spriteAnimationPlayer.animQueue[spriteAnimationPlayer.animQueue.Count - 1].animation;
    }


    /// <summary>
    /// Frames still to play after the current one: going backward that is the current index, going
    /// forward it is the distance to the last index. For example, 8 frames at index 5 gives 2
    /// forward and 5 backward.
    /// </summary>
    internal static int GetFramesLeftCount(SpriteAnimationPlayer spriteAnimationPlayer)
    {
        if (spriteAnimationPlayer.playDirection != AnimationPlayDirection.Forward)
            return spriteAnimationPlayer.currentFrameId;
        return spriteAnimationPlayer.currentAnim.frames.Count - 1 - spriteAnimationPlayer.currentFrameId;
    }

    /// <summary>
    /// True when there is no animation or the frame index has run past the end in the play
    /// direction: above the last index going forward, below 0 going backward.
    /// </summary>
    public static bool IsFinishedOrNotPlaying(this SpriteAnimationPlayer spriteAnimationPlayer)
    {
        if (spriteAnimationPlayer.currentAnim == null)
            return true;
        if (spriteAnimationPlayer.playDirection == AnimationPlayDirection.Forward &&
            spriteAnimationPlayer.currentFrameId > spriteAnimationPlayer.currentAnim.frames.Count - 1)

            return true;
        if (spriteAnimationPlayer.playDirection == AnimationPlayDirection.Backward &&
            spriteAnimationPlayer.currentFrameId < 0)
            return true;

        return false;
    }

    /// <summary>
    /// Jumps to a frame without sending frame events or audio, and redraws at once only outside a
    /// tick. An unchanged id returns early, so frameChanged is not set either.
    /// </summary>
    public static void SetFrameIdInternalWithoutAudioAndEvents(this SpriteAnimationPlayer spriteAnimationPlayer, int id)
    {
        if (id == spriteAnimationPlayer.currentFrameId)
            return;
        spriteAnimationPlayer.currentFrameId = id;
        UpdateCurrentFrame(spriteAnimationPlayer);
        if (!spriteAnimationPlayer.isTickActive)
            SpriteAnimationRenderingUtils.UpdateSpritesRenderer(spriteAnimationPlayer);
    }

    /// <summary>
    /// Appends the item and starts it at once if the queue index is already at or past the end;
    /// otherwise it starts only when nothing is playing. Setting the index to Count - 2 makes
    /// PlayNextInQueue step onto the new last item. For example, after ClearAndPlay the index is -1
    /// and the queue is empty, so -1 &gt;= 0 fails and the item waits while a current animation
    /// exists.
    /// </summary>
    internal static void AddToQueueInternal(SpriteAnimationPlayer spriteAnimationPlayer, SpriteAnimation anim,
        AnimationPlayDirection playDirection, int startFrame = 0,
        Action onFinished = null)
    {
        // A null animation is still queued; it is only logged.
        if (!anim)
            Debug.LogWarning("Empty animation queued");
        var queueItem = new QueueItem();
        queueItem.animation = anim;

        queueItem.playDirection = playDirection;
        queueItem.startFrame = startFrame;
        queueItem.onFinished = onFinished;
        var playImmediately = spriteAnimationPlayer.currentQueueItemId >= spriteAnimationPlayer.animQueue.Count;
        spriteAnimationPlayer.animQueue.Add(queueItem);
        if (playImmediately)
        {
            spriteAnimationPlayer.currentQueueItemId = spriteAnimationPlayer.animQueue.Count - 2;
            PlayNextInQueue(spriteAnimationPlayer);
        }
        else
        {
            if (spriteAnimationPlayer.currentAnim != null)
                return;
            spriteAnimationPlayer.currentQueueItemId = spriteAnimationPlayer.animQueue.Count - 2;
            PlayNextInQueue(spriteAnimationPlayer);
        }
    }

    /// <summary>
    /// Advances currentQueueItemId by one and plays that item. Past the end, LoopClear wraps to 0,
    /// Clear empties the queue, and any other end mode returns without playing and leaves the index
    /// where it was.
    /// </summary>
    internal static void PlayNextInQueue(SpriteAnimationPlayer spriteAnimationPlayer)
    {
        // Empty queue: reset the index to -1 and play nothing.
        if (spriteAnimationPlayer.animQueue.Count == 0)
        {
            spriteAnimationPlayer.currentQueueItemId = -1;
            return;
        }

        var oldIndex = spriteAnimationPlayer.currentQueueItemId;
        var nextElementIndex = spriteAnimationPlayer.currentQueueItemId + 1;
        if (nextElementIndex == oldIndex)
            throw new UnityException(
                "No blocking queue items found, would loop infinitely. To fix, either don't loop the queue or add at least one animation to it");
        if (nextElementIndex > spriteAnimationPlayer.animQueue.Count - 1)
        {
            var playedAnything = false;
            if (spriteAnimationPlayer.queueEndMode == SpriteAnimationPlayer.QueueEndMode.LoopClear)
            {
                if (spriteAnimationPlayer.animQueue.Count > 0)
                {
                    nextElementIndex = 0;
                    playedAnything = true;
                }
            }
            else if (spriteAnimationPlayer.queueEndMode == SpriteAnimationPlayer.QueueEndMode.Clear)
            {
                ClearQueue(spriteAnimationPlayer);
            }

            if (!playedAnything)
                return;
        }

        spriteAnimationPlayer.currentQueueItemId = nextElementIndex;
        var item = spriteAnimationPlayer.animQueue[spriteAnimationPlayer.currentQueueItemId];
        PlayInternal(spriteAnimationPlayer, item.animation, item.playDirection, item.startFrame, item.onFinished);
    }

    internal static void ClearQueue(SpriteAnimationPlayer spriteAnimationPlayer)
    {
        spriteAnimationPlayer.animQueue.Clear();
        spriteAnimationPlayer.currentQueueItemId = -1;
    }

    /// <summary>
    /// Maps currentFrameId to a frame, or to null when the id is out of range or there is no
    /// animation; the movement and drawing code then move nothing and show nothing. frameChanged is
    /// set even when the frame is the same.
    /// </summary>
    internal static void UpdateCurrentFrame(SpriteAnimationPlayer spriteAnimationPlayer)
    {
        if (spriteAnimationPlayer.currentAnim != null)
            spriteAnimationPlayer.currentFrame = spriteAnimationPlayer.currentFrameId <
                                                 spriteAnimationPlayer.currentAnim.frames.Count
                                                 && spriteAnimationPlayer.currentFrameId >= 0
                ? spriteAnimationPlayer.currentAnim.frames[spriteAnimationPlayer.currentFrameId]
                : null;
        else
            spriteAnimationPlayer.currentFrame = null;

        spriteAnimationPlayer.frameChanged = true;
    }


    /// <summary>
    /// Records the request instead of switching at once. startFrame -1 means the first frame in
    /// play order, which is the last index when playing backward. With no tick active the request
    /// is applied immediately, followed by audio and a redraw.
    /// </summary>
    internal static void PlayInternal(SpriteAnimationPlayer player, SpriteAnimation anim,
        AnimationPlayDirection direction = AnimationPlayDirection.Forward, int startFrame = -1,
        Action onFinish = null)
    {
        player.animationToPlayIsQueued = true;
        player.animationToPlay = anim;
        player.animationToPlayDirection = direction;
        if (startFrame == -1)
            player.animationToPlayStartFrame = direction == AnimationPlayDirection.Backward
                ? anim.frames.Count - 1
                : 0;
        else
            player.animationToPlayStartFrame = startFrame;
        player.animationToPlayOnFinish = onFinish;
        if (!player.isTickActive)
        {
            PlayInternalNow(player);
            SpriteAnimationPlayerAudioUtils.DoFrameChangedAudio(player);
            SpriteAnimationRenderingUtils.UpdateSpritesRenderer(player);
        }
    }

    /// <summary>
    /// Applies a pending request and returns if none is pending, so a second call does nothing.
    /// </summary>
    internal static void PlayInternalNow(SpriteAnimationPlayer player)
    {
        if (!player.animationToPlayIsQueued)
            return;
        if (player.debug)
            Debug.Log("Play animation: " + player.animationToPlay + " " + SpriteAnimationTickTime.deltaTime);
        player.currentAnim = player.animationToPlay;
        player.playDirection = player.animationToPlayDirection;
        if (player.currentAnim != null)
        {
            // An out-of-range start frame falls back to 0 with an error; for example, start 10 on
            // an 8-frame animation plays from frame 0.
            if (player.animationToPlayStartFrame >= player.currentAnim.frames.Count)
            {
                Debug.LogErrorFormat("Frame id out of range. animation={0} startFrame={1}",
                    player.currentAnim.name, player.animationToPlayStartFrame);
                player.animationToPlayStartFrame = 0;
            }

            player.currentFrameId = player.animationToPlayStartFrame;
            player.onFinishCurrentAnim = player.animationToPlayOnFinish;
        }
        else
        {
            player.currentFrameId = 0;
            player.onFinishCurrentAnim = null;
        }

        // Clears the pending request so it is not applied twice, and resets finishedAnimation for
        // the new animation.
        player.animationToPlayIsQueued = false;
        player.animationToPlay = null;
        player.animationToPlayDirection = AnimationPlayDirection.Forward;
        player.animationToPlayStartFrame = 0;
        player.animationToPlayOnFinish = null;
        player.finishedAnimation = null;

        UpdateCurrentFrame(player);
        if (player.currentAnim != null)
        {
            // With synchronizedSkipFrames the skip counter starts at 0 instead of at the
            // animation's skipFrames.
            if (!player.currentAnim.synchronizedSkipFrames)
                player.skipFramesLeft = player.currentAnim.skipFrames;
            else
                player.skipFramesLeft = 0;
        }
        else
        {
            player.skipFramesLeft = 0;
        }

        SendFrameChangedEventNow(player);

        // Only JumpToTargetOnMove and the two offset modes move the object here; other modes leave
        // it in place but still resample velocity. The after-move event is sent whenever both
        // components exist, even when there is no objectToMove.
        if (player.movementComponent && player.directionComponent)
        {
            if (player.movementComponent.objectToMove)
            {
                switch (player.movementComponent.movementMode)
                {
                    case SpriteAnimationMovementMode.JumpToTargetOnMove:
                        SpriteAnimationPlayerMovementUtils.MoveDirectlyToTarget(player);
                        break;
                    case SpriteAnimationMovementMode.MoveByOffsets:
                        SpriteAnimationPlayerMovementUtils.MoveByStartOffsets(player, lockRotationToActualFrameRotation: true);
                        break;
                    case SpriteAnimationMovementMode.MoveByOffsetsWithFreeRotation:
                        SpriteAnimationPlayerMovementUtils.MoveByStartOffsets(player, lockRotationToActualFrameRotation: false);
                        break;
                }

                UpdateAnimationVelocity(player.movementComponent);
            }

            player.SendAfterObjectMoveEvent();
        }
    }

    /// <summary>
    /// Estimates velocity as the position change since the last sample divided by the elapsed
    /// Time.time; for example, 0.5 units in 0.1 s gives 5 units/s. A zero interval, such as two
    /// samples in one frame, gives zero instead of dividing by zero. The sample is stored for the
    /// next call and for SlideToTarget's targetLerp.
    /// </summary>
    public static void UpdateAnimationVelocity(SpriteAnimationMovement playerMovementComponent)
    {
        var newPos = (Vector2) playerMovementComponent.objectToMove.position;
        var newTime = Time.time;
        var deltaTime = newTime - playerMovementComponent.prevTime;
        playerMovementComponent.velocity = deltaTime > 0
            ? (newPos - playerMovementComponent.prevPos) / deltaTime
            : Vector2.zero;

        playerMovementComponent.prevPos = newPos;
        playerMovementComponent.prevTime = newTime;
    }

    /// <summary>
    /// Frame event ids are collected on the event component when there is one, or otherwise sent
    /// one by one through the player; generatedEventIds is read with the same index as events.
    /// </summary>
    internal static void SendFrameChangedEventNow(SpriteAnimationPlayer player)
    {
        if (player.currentFrame != null)
            if (player.currentFrame.events != null)
            {
                if (player.eventComponent)
                {
                    for (var i = 0; i < player.currentFrame.events.Count; i++)
                        player.eventComponent.currentEvents.Add(player.currentFrame.generatedEventIds[i]);
                    return;
                }

                for (var i = 0; i < player.currentFrame.events.Count; i++)
                    player.SendAnimationEvent(player.currentFrame.generatedEventIds[i]);
            }
    }
}
