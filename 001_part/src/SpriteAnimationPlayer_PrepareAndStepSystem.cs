/// <summary>
/// Starts the tick: from here until SpriteAnimationPlayer_PlayAnimationsSystem, play requests wait
/// for the tick. A playing animation steps one frame in its direction once its frame has been
/// shown for frameLengthInTicks ticks.
/// </summary>
public class SpriteAnimationPlayer_PrepareAndStepSystem : FrameTickSystem<SpriteAnimationPlayer>
{
    protected override void OnUpdateInstance(SpriteAnimationPlayer obj)
    {
        obj.isTickActive = true;
        obj.finishedAnimation = null;
        obj.frameChanged = false;
        obj.frameStepped = false;

        if (!obj.isPlaying || SpriteAnimationPlayerUtils.IsFinishedOrNotPlaying(obj))
            return;

        if (obj.currentAnim.synchronizedSkipFrames)
        {
            // Every player of a synchronized animation steps on the same ticks.
            if (FirstInstance<FrameTickManager>.Object.tickCount % obj.currentAnim.frameLengthInTicks != 0)
                return;
        }
        else if (obj.skipFramesLeft > 0)
        {
            obj.skipFramesLeft--;
            return;
        }
        else
        {
            obj.skipFramesLeft = obj.currentAnim.skipFrames;
        }

        obj.currentFrameId += (int)obj.playDirection;
        SpriteAnimationPlayerUtils.UpdateCurrentFrame(obj);
        obj.frameStepped = true;
    }
}
