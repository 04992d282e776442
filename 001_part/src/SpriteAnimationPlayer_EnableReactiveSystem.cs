using UnityEngine;

/// <summary>
/// Links an enabled player to its sibling components, fills in the object to move and the camera
/// root when they are left empty, and draws its frame.
/// </summary>
public class SpriteAnimationPlayer_EnableReactiveSystem : ReactiveEnableSystem<SpriteAnimationPlayer>
{
    protected override void OnEnable(SpriteAnimationPlayer obj)
    {
        obj.movementComponent = obj.GetComponent<SpriteAnimationMovement>();
        obj.directionComponent = obj.GetComponent<SpriteAnimationDirection>();
        obj.renderingComponent = obj.GetComponent<SpriteAnimationRendering>();
        obj.eventComponent = obj.GetComponent<SpriteAnimationPlayerEvents>();
        obj.isTickActive = false;

        if (obj.movementComponent && !obj.movementComponent.objectToMove)
            obj.movementComponent.objectToMove = obj.transform;

        if (obj.renderingComponent)
        {
            if (!obj.renderingComponent.cameraRoot && Camera.main)
                obj.renderingComponent.cameraRoot = Camera.main.transform;
            obj.renderingComponent.isDirty = true;
            SpriteAnimationRenderingUtils.UpdateSpritesRenderer(obj);
        }
    }
}
