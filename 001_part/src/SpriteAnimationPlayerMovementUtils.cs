/*
 * Moves the object an animation player drives, both when an animation starts and on each frame,
 * using the pixel offsets stored in animation frames. Offsets are rotated to a look angle, scaled
 * by the movement component's multiplier, mapped from the view plane to the game plane and added
 * to objectToMove's position. SlideToTarget instead steers toward a target that may be moving,
 * predicting where it will be when the animation ends. The move entry points do nothing unless the
 * player has both a movement and a direction component. GetActualAngle supplies the rotation,
 * either the free look angle or the angle of the sprite actually shown for it.
 */
using Playables.SystemFramework;
using UnityEngine;

// ReSharper disable Unity.PerformanceCriticalCodeInvocation

public static class SpriteAnimationPlayerMovementUtils
{
    /// <summary>
    /// Applies the animation's first-frame offset. PlayInternalNow calls this when a new animation
    /// starts in the two offset modes, and the lock flag chooses between the shown sprite's angle
    /// and the free look angle.
    /// </summary>
    internal static void MoveByStartOffsets(SpriteAnimationPlayer player, bool lockRotationToActualFrameRotation)
    {
        if (!player.movementComponent || !player.directionComponent)
            return;
        if (player.currentAnim == null)
            return;
        var angle = GetActualAngle(player, lockRotationToActualFrameRotation);
        var offset = AnimationMathUtil.GetRotatedPixelOffset(player.currentAnim.firstFrameWorldOffset, angle);
        MoveByOffsets(player, offset);
    }

    /// <summary>
    /// Per-frame counterpart of MoveByStartOffsets that uses the current frame's offset. It does
    /// not move when currentFrame is null, which happens when the frame id is outside the
    /// animation.
    /// </summary>
    internal static void MoveByCurrentFrameOffsets(SpriteAnimationPlayer player, bool lockRotationToActualFrameRotation)
    {
        if (!player.movementComponent || !player.directionComponent)
            return;
        if (player.currentFrame == null)
            return;
        var angle = GetActualAngle(player, lockRotationToActualFrameRotation);
        var offset = AnimationMathUtil.GetRotatedPixelOffset(player.currentFrame.worldOffset, angle);
        MoveByOffsets(player, offset);
    }

    /// <summary>
    /// Shared final step of both offset methods: it takes an already rotated offset and applies the
    /// multiplier before the view-to-game-plane conversion.
    /// </summary>
    internal static void MoveByOffsets(SpriteAnimationPlayer player, Vector2 offsets)
    {
        if (!player.movementComponent || !player.directionComponent)
            return;
        player.movementComponent.objectToMove.position +=
            (Vector3) AnimationMathUtil.ViewToGamePlaneVector(offsets * player.movementComponent.offsetMultiplier);
    }

    /// <summary>
    /// Snaps objectToMove onto the target's position with no interpolation.
    /// </summary>
    internal static void MoveDirectlyToTarget(SpriteAnimationPlayer player)
    {
        if (!player.movementComponent || !player.directionComponent)
            return;
        player.movementComponent.objectToMove.position = player.movementComponent.target.position;
    }

    /// <summary>
    /// Moves one frame's worth toward the target. The target is extrapolated by its velocity over
    /// the frames left plus this one, plus an extra configurable time. For example,
    /// frameLengthInTicks 2 gives 2 × 1/30 s per frame, so 3 frames left and no extra looks 4 ×
    /// 0.0667 ≈ 0.267 s ahead. Single-frame animations are skipped.
    /// </summary>
    internal static void SlideToTarget(SpriteAnimationPlayer player)
    {
        if (!player.movementComponent || !player.directionComponent)
            return;
        if (player.currentFrame == null)
            return;
        if (player.currentAnim.frames.Count == 1)
            return;
        var frameDuration = player.currentAnim.frameLengthInTicks * SpriteAnimationTickTime.deltaTime;
        var framesLeft = SpriteAnimationPlayerUtils.GetFramesLeftCount(player);
        var extrapolate = (framesLeft + 1) * frameDuration + player.movementComponent.additionalExtrapolation;
        var targetPos = player.movementComponent.target.position + player.movementComponent.target.velocity * extrapolate;
        var toTargetVector = targetPos - (Vector2) player.movementComponent.objectToMove.position;
        var mustTurn = false;
        float deltaAngle = 0;
        // Near-zero vectors are ignored, so no angle is taken from them; deltaAngle then stays 0
        // and no turn is needed.
        if (toTargetVector.sqrMagnitude > 0.0001f)
        {
            var targetRotation = mathutils.vectorToAngle(toTargetVector);
            // Mathf.DeltaAngle gives the signed shortest difference in the range -180..180, so a
            // look angle of 350 and a target angle of 10 give 20.
            deltaAngle = Mathf.DeltaAngle(player.directionComponent.lookDirectionAngle, targetRotation);
            // A turn sharper than maxSlideDeltaAngle sets mustTurn and limits this frame's
            // rotation; for example, a max of 30 and a delta of 75 give 30.
            if (deltaAngle < -player.movementComponent.maxSlideDeltaAngle ||
                deltaAngle > player.movementComponent.maxSlideDeltaAngle)
            {
                mustTurn = true;
                deltaAngle = Mathf.Clamp(deltaAngle, -player.movementComponent.maxSlideDeltaAngle,
                    player.movementComponent.maxSlideDeltaAngle);
            }
        }

        // Total offset the animation would still carry the object from the current frame to its
        // end, in the current look direction and in game-plane units.
        var offset = AnimationMathUtil.GetRotatedPixelOffset(player.currentAnim.worldOffsetsUntilEnd[player.currentFrameId],
                         player.directionComponent.lookDirectionAngle) * player.movementComponent.offsetMultiplier;
        offset = AnimationMathUtil.ViewToGamePlaneVector(offset);
        // Go straight to the target when it is within the always-reach distance, or when the
        // remaining animation travel would overshoot it and no sharp turn is pending.
        var reachedByAnimation = toTargetVector.sqrMagnitude <
                                 player.movementComponent.alwaysDirectlyReachTargetDistSqr;
        var mustApplyAnimMovement = toTargetVector.sqrMagnitude < offset.sqrMagnitude;
        var mustDirectlyReachTarget = reachedByAnimation || (mustApplyAnimMovement && !mustTurn);
        var prevPos = (Vector2) player.movementComponent.objectToMove.position;
        Vector2 newPos;
        if (mustDirectlyReachTarget)
        {
            // Spreads the remaining gap evenly over the frames left plus this one; for example, a
            // 4-unit gap with 3 frames left moves 1 unit now.
            newPos = prevPos + toTargetVector / (framesLeft + 1);
        }
        else
        {
            // Otherwise follow the current frame's own offset, rotated by the clamped turn angle
            // so the path bends toward the target.
            var moveOffset = mathutils.rotate(AnimationMathUtil.ViewToGamePlaneVector(
                                 AnimationMathUtil.GetRotatedPixelOffset(player.currentFrame.worldOffset,
                                     player.directionComponent.lookDirectionAngle) *
                                 player.movementComponent.offsetMultiplier), deltaAngle);
            newPos = prevPos + (Vector2) moveOffset;
            // Only with a finite limit: if the new position is farther than the limit from the
            // current target, pull it back by the excess, capped at maxCorrection. For example, a
            // limit of 2, a distance of 5 and maxCorrection 1 move it 1 unit closer.
            if (player.movementComponent.maxDistanceToTarget < float.PositiveInfinity)
            {
                var dirToTarget = player.movementComponent.target.position - newPos;
                var dirSqrMagnitude = dirToTarget.sqrMagnitude;
                if (dirSqrMagnitude > player.movementComponent.maxDistanceToTarget *
                    player.movementComponent.maxDistanceToTarget)
                {
                    var distance = Mathf.Sqrt(dirSqrMagnitude);
                    var correctionDist = Mathf.Min(player.movementComponent.maxCorrection,
                        (distance - player.movementComponent.maxDistanceToTarget));
                    var correctionVec = dirToTarget / distance * correctionDist;
                    newPos += correctionVec;
                }
            }

            // Extra pull toward the current target, with a step of the measured speed over one
            // tick times targetLerp; MoveTowards never passes the target.
            if (player.movementComponent.targetLerp > Mathf.Epsilon)
            {
                var targetSpeed = player.movementComponent.velocity.magnitude
                                  * SpriteAnimationTickTime.deltaTime * player.movementComponent.targetLerp;
                newPos = Vector2.MoveTowards(newPos, player.movementComponent.target.position, targetSpeed);
            }
        }

        player.movementComponent.objectToMove.position = newPos;
        // Cyan marks the extrapolated target and magenta the current one. The line from the last
        // sampled position is red for a direct reach and green for offset movement, and the points
        // expire just before the next frame.
        if (player.debug)
        {
            var duration = frameDuration - 0.001f;
            DebugExtension.DebugPoint(targetPos, Color.cyan, 0.3f, duration, depthTest: true);
            DebugExtension.DebugPoint(player.movementComponent.target.position, Color.magenta, 0.3f, duration, depthTest: true);
            if (mustDirectlyReachTarget)
                Debug.DrawLine(player.movementComponent.objectToMove.position, player.movementComponent.prevPos, Color.red, player.movementComponent.debugDuration);
            else
                Debug.DrawLine(player.movementComponent.objectToMove.position, player.movementComponent.prevPos, Color.green, player.movementComponent.debugDuration);
        }
    }

    /// <summary>
    /// With the lock set and a frame shown, returns the look angle of the sprite data the frame
    /// picks for the current direction, so movement matches the drawn sprite. Otherwise it returns
    /// the direction component's raw angle, or 0 when there is no direction component.
    /// </summary>
    public static float GetActualAngle(SpriteAnimationPlayer player, bool lockRotationToActualFrameRotation = true)
    {
        if (!player.directionComponent)
            return 0;
        if (lockRotationToActualFrameRotation && player.currentFrame != null)
        {
            var spriteData = SpriteAnimationFrameUtils.GetSpriteDataInDirection(player.currentFrame,
                player.directionComponent.lookDirectionAngle);
            if (spriteData)
                return spriteData.lookDirectionAngle;
        }

        return player.directionComponent.lookDirectionAngle;
    }
}
