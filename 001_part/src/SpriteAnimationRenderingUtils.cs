/*
 * Puts the current frame's sprites on the player's sprite renderers. UpdateSpritesRenderer redraws
 * only when the frame, camera roll or look angle changed or the component is dirty, and then
 * records those values. UpdateSpritesWithFrame turns the look angle into a camera-relative angle,
 * mirrors it when needed and picks the frame's sprite data for that direction. SetSprites then
 * sets or clears each renderer's sprite and flip.
 */
using UnityEngine;

public static class SpriteAnimationRenderingUtils
{
    public static void UpdateSpritesRenderer(SpriteAnimationPlayer player)
    {
        if (!player.renderingComponent || !player.renderingComponent.enabled)
            return;
        if (!player.renderingComponent.cameraRoot)
            return;
        // Skips the redraw when nothing that affects the picture changed; without a direction
        // component the look angle is not compared.
        if (!player.renderingComponent.isDirty && player.currentFrame == player.renderingComponent.lastShownFrame)
            if (Mathf.Approximately(player.renderingComponent.cameraRoot.rotation.eulerAngles.z,
                    player.renderingComponent.lastCameraAngle))
                if (!player.directionComponent ||
                    Mathf.Approximately(player.directionComponent.lookDirectionAngle,
                        player.renderingComponent.lastLookDirectionAngle))
                    return;
        UpdateSpritesWithFrame(player, player.currentFrame);
        if (player.renderingComponent.cameraRoot)
            player.renderingComponent.lastCameraAngle =
                player.renderingComponent.cameraRoot.rotation.eulerAngles.z;
        player.renderingComponent.lastShownFrame = player.currentFrame;
        if (player.directionComponent)
            player.renderingComponent.lastLookDirectionAngle = player.directionComponent.lookDirectionAngle;
        player.renderingComponent.isDirty = false;
    }

    public static void UpdateSpritesWithFrame(SpriteAnimationPlayer player, SpriteAnimationFrame frame)
    {
        if (!player.renderingComponent)
            return;
        // A disabled, inactive, frameless or rendering-off player gets every sprite cleared.
        if (!player.enabled || !player.gameObject.activeInHierarchy || frame == null ||
            !player.renderingComponent.isRenderingEnabled)
        {
            SetSprites(player, null);
            return;
        }

        var lookDir = 0f;
        if (player.directionComponent)
            lookDir = player.directionComponent.lookDirectionAngle;
        lookDir = ConvertMovementToOutputLookDirAngleInternal(player, lookDir);
        // Mirroring reflects the angle across the 90-degree axis; for example, 30 becomes 150 and
        // 0 becomes 180, and SetSprites then flips the sprite to match.
        if (IsMirrored(player))
            lookDir = 90f - Mathf.DeltaAngle(90f, lookDir);
        var spriteData = SpriteAnimationFrameUtils.GetSpriteDataInDirection(frame, lookDir);
        SetSprites(player, spriteData);
    }

    public static void SetSprites(SpriteAnimationPlayer player, SpriteData spriteData)
    {
        if (!player.renderingComponent)
            return;
        // The flip comes from the sprite data and is inverted when mirrored. A renderer gets a
        // sprite only when the data has one at its index with vertices; otherwise it is emptied.
        var spriteFlipX = spriteData ? spriteData.flipX : false;
        if (IsMirrored(player))
            spriteFlipX = !spriteFlipX;
        for (var i = 0; i < player.renderingComponent.renderers.Count; i++)
        {
            Sprite sprite = null;
            if (spriteData != null && spriteData.sprites != null && spriteData.sprites.Count > i &&
                spriteData.spriteHasVertices[i])
                sprite = spriteData.sprites[i];
            player.renderingComponent.renderers[i].sprite = sprite;
            if (player.renderingComponent.renderers[i].flipX != spriteFlipX)
                player.renderingComponent.renderers[i].flipX = spriteFlipX;
        }
    }

    /// <summary>
    /// These two convert between world look angles and camera-relative ones by adding or
    /// subtracting the camera root's z rotation; for example, a camera at 90 turns world 120 into
    /// 30.
    /// </summary>
    public static float ConvertOutputToMovementLookDirAngleInternal(this SpriteAnimationPlayer player,
        float cameraCorrectedLookDirAngle)
    {
        if (!player.renderingComponent)
            return 0;
        cameraCorrectedLookDirAngle += player.renderingComponent.cameraRoot.eulerAngles.z;
        return cameraCorrectedLookDirAngle;
    }

    public static float ConvertMovementToOutputLookDirAngleInternal(this SpriteAnimationPlayer player,
        float cameraCorrectedLookDirAngle)
    {
        if (!player.renderingComponent)
            return 0;
        cameraCorrectedLookDirAngle -= player.renderingComponent.cameraRoot.eulerAngles.z;
        return cameraCorrectedLookDirAngle;
    }

    /// <summary>
    /// Mirrored when the rendering component prefers it and the current animation allows it, or
    /// when there is no animation.
    /// </summary>
    public static bool IsMirrored(SpriteAnimationPlayer player)
    {
        return player.renderingComponent && player.renderingComponent.preferMirrored &&
               (!player.currentAnim || player.currentAnim.allowMirror);
    }

    /// <summary>
    /// Marks the component dirty so the change-detection check cannot skip the redraw, then redraws
    /// at once.
    /// </summary>
    public static void SetRenderingEnabled(SpriteAnimationPlayer player, bool enabled)
    {
        if (!player.renderingComponent)
            return;
        player.renderingComponent.isRenderingEnabled = enabled;
        player.renderingComponent.isDirty = true;
        UpdateSpritesRenderer(player);
    }
}
