/// <summary>
/// After an animation finished and nothing else was asked to play: the next queue item plays, or
/// past the queue's end its queueEndMode applies (Clear empties the queue and the player, ReplayLast
/// empties the queue and plays the last item again); without a queue the endMode applies: Loop
/// plays the animation again, Hold stays on its last frame, and WaitForAllUnits empties the player
/// so that its owner, waiting for that, gives the next animation.
/// </summary>
public class SpriteAnimationPlayer_ApplyEndModeSystem : FrameTickSystem<SpriteAnimationPlayer>
{
    protected override void OnUpdateInstance(SpriteAnimationPlayer obj)
    {
        if (!obj.finishedAnimation || obj.animationToPlayIsQueued || !SpriteAnimationPlayerUtils.IsFinishedOrNotPlaying(obj))
            return;

        if (obj.animQueue.Count > 0)
        {
            var isLastItem = obj.currentQueueItemId == obj.animQueue.Count - 1;
            if (isLastItem && obj.queueEndMode == SpriteAnimationPlayer.QueueEndMode.ReplayLast)
            {
                var item = obj.animQueue[obj.currentQueueItemId];
                // The queue drains, so an owner waiting for it to empty sees the end.
                SpriteAnimationPlayerUtils.ClearQueue(obj);
                SpriteAnimationPlayerUtils.PlayInternal(obj, item.animation, item.playDirection, item.startFrame, item.onFinished);
                return;
            }

            SpriteAnimationPlayerUtils.PlayNextInQueue(obj);
            if (obj.animationToPlayIsQueued)
                return;
            // A queue ended in Clear mode empties the player as well, so nothing plays until the
            // next request.
            if (obj.queueEndMode == SpriteAnimationPlayer.QueueEndMode.Clear)
            {
                SpriteAnimationPlayerUtils.Clear(obj);
                return;
            }
        }

        var anim = obj.currentAnim;
        if (obj.endMode == SpriteAnimationPlayer.EndMode.WaitForAllUnits)
        {
            SpriteAnimationPlayerUtils.Clear(obj);
            return;
        }
        if (obj.endMode == SpriteAnimationPlayer.EndMode.Loop)
        {
            SpriteAnimationPlayerUtils.PlayInternal(obj, anim, obj.playDirection, -1, obj.onFinishCurrentAnim);
            return;
        }

        // The frame id stays past the end, so the animation still counts as finished, while its
        // last frame stays on screen; holding it is no step, so the object is not moved by it again.
        obj.currentFrame = anim.frames[obj.playDirection == AnimationPlayDirection.Forward ? anim.frames.Count - 1 : 0];
        obj.frameStepped = false;
    }
}
