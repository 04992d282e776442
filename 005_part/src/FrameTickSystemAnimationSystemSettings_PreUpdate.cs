/// <summary>
/// Auto-generated system for FrameTickManager
/// </summary>
public class FrameTickSystemAnimationSystemSettings_PreUpdate : SimpleSystem<FrameTickManager>
{
    protected override void OnUpdateInstance(FrameTickManager obj)
    {       
        // Sprite animation steps by the fixed tick length instead of the frame's delta time.
        SpriteAnimationTickTime.deltaTime = obj.tickDeltaTime;
    }
}
