/// <summary>
/// Sends the events of the frame stepped to; a step past the last frame finishes the animation:
/// finishedAnimation is set for this tick and the animation's onFinished runs.
/// </summary>
public class SpriteAnimationPlayer_SendEventsAndFinishAnimationsSystem : FrameTickSystem<SpriteAnimationPlayer>
{
    protected override void OnUpdateInstance(SpriteAnimationPlayer obj)
    {
        if (!obj.frameStepped)
            return;

        if (obj.currentFrame != null)
        {
            SpriteAnimationPlayerUtils.SendFrameChangedEventNow(obj);
            return;
        }

        obj.finishedAnimation = obj.currentAnim;
        obj.onFinishCurrentAnim?.Invoke();
    }
}
