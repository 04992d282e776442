/// <summary>
/// Moves each object as its movement mode says: by the offset of the frame stepped to (locked to
/// the drawn direction, or free), sliding toward the target, jumping to the target on a step, or
/// on every update; then measures the animation velocity and sends AfterObjectMove.
/// </summary>
public class SpriteAnimationPlayer_MoveLateUpdateSystem : SimpleSystem<SpriteAnimationPlayer>
{
    protected override void OnUpdateInstance(SpriteAnimationPlayer obj)
    {
        var movement = obj.movementComponent;
        if (!movement || !obj.directionComponent || !movement.objectToMove)
            return;

        var stepped = obj.frameStepped;
        obj.frameStepped = false;
        switch (movement.movementMode)
        {
            case SpriteAnimationMovementMode.MoveByOffsets:
                if (!stepped) return;
                SpriteAnimationPlayerMovementUtils.MoveByCurrentFrameOffsets(obj, lockRotationToActualFrameRotation: true);
                break;
            case SpriteAnimationMovementMode.MoveByOffsetsWithFreeRotation:
                if (!stepped) return;
                SpriteAnimationPlayerMovementUtils.MoveByCurrentFrameOffsets(obj, lockRotationToActualFrameRotation: false);
                break;
            case SpriteAnimationMovementMode.SlideToTarget:
                if (!stepped || !movement.target) return;
                SpriteAnimationPlayerMovementUtils.SlideToTarget(obj);
                break;
            case SpriteAnimationMovementMode.JumpToTargetOnMove:
                if (!stepped || !movement.target) return;
                SpriteAnimationPlayerMovementUtils.MoveDirectlyToTarget(obj);
                break;
            case SpriteAnimationMovementMode.JumpToTargetOnUpdate:
                if (!movement.target) return;
                SpriteAnimationPlayerMovementUtils.MoveDirectlyToTarget(obj);
                break;
            default:
                return;
        }

        SpriteAnimationPlayerUtils.UpdateAnimationVelocity(movement);
        obj.SendAfterObjectMoveEvent();
    }
}
