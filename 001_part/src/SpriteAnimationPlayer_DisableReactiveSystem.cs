/// <summary>
/// Hides a disabled player's sprites; they are drawn again when it is enabled.
/// </summary>
public class SpriteAnimationPlayer_DisableReactiveSystem : ReactiveDisableSystem<SpriteAnimationPlayer>
{
    protected override void OnDisable(SpriteAnimationPlayer obj)
    {
        obj.isTickActive = false;
        SpriteAnimationRenderingUtils.SetSprites(obj, null);
        if (obj.renderingComponent)
            obj.renderingComponent.isDirty = true;
    }
}
