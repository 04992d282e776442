/// <summary>
/// Shows each player's current frame, redrawing only what changed.
/// </summary>
public class SpriteAnimationPlayer_UpdateSpritesSystem : SimpleSystem<SpriteAnimationPlayer>
{
    protected override void OnUpdateInstance(SpriteAnimationPlayer obj)
    {
        SpriteAnimationRenderingUtils.UpdateSpritesRenderer(obj);
    }
}
