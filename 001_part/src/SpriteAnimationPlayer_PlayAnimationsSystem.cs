/// <summary>
/// Ends the tick: plays the request made during it, so later requests play at once again.
/// </summary>
public class SpriteAnimationPlayer_PlayAnimationsSystem : FrameTickSystem<SpriteAnimationPlayer>
{
    protected override void OnUpdateInstance(SpriteAnimationPlayer obj)
    {
        if (obj.animationToPlayIsQueued)
        {
            // The new animation's start moves the object, so the stepped frame does not.
            obj.frameStepped = false;
            SpriteAnimationPlayerUtils.PlayInternalNow(obj);
        }
        obj.isTickActive = false;
        // A clear made during the tick leaves the animations queued after it waiting on nothing:
        // the first of them starts now.
        if (obj.currentAnim == null && obj.currentQueueItemId < obj.animQueue.Count - 1)
        {
            SpriteAnimationPlayerUtils.PlayNextInQueue(obj);
        }
    }
}
