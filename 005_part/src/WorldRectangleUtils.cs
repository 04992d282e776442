/*
 * Computes world-space rects from three sources: listed colliders, a local rect on a transform,
 * and the first camera's view. Each result either replaces the target WorldRectangle's rect or is
 * returned. Optional sibling components adjust it in a fixed order.
 */
using System;
using UnityEngine;

public static class WorldRectangleUtils
{
    public static void UpdateBoundsFromColliders(WorldRectangleFromColliders obj, WorldRectangle worldBounds)
    {
        // An empty list gives a zero-size rect at the object's position, with no padding applied.
        if (obj.colliders.Count == 0)
        {
            worldBounds.rect = RectUtils.AroundPoint((Vector2)obj.transform.position, 0);
            return;
        }
        
        var b1 = obj.colliders[0].bounds.GetRect();
        for (int i = 1; i < obj.colliders.Count; i++)
        {
            var col = obj.colliders[i];
            b1.EncapsulateRect(col.bounds.GetRect());
        }
        
        b1.Expand(obj.padding);
        
        worldBounds.rect = b1;
    }

    public static Rect GetWorldBoundsRect(LocalRectangle localBounds)
    {
        var bounds = localBounds.rect;
        var padding = localBounds.GetComponent<PaddingComponent>();
        if (padding)
            bounds.Expand(padding.padding);
        
        // Padding is in local units because it comes before scaling. The transform's position is
        // added afterwards, and its rotation is not used.
        bounds.ScaleAroundCenter(localBounds.transform.lossyScale);

        var pos = localBounds.transform.position;
        bounds.x += pos.x;
        bounds.y += pos.y;

        return bounds;
    }
    
    public static void UpdateWorldRectFromScreen(WorldRectangleFromScreen worldRectFromScreen)
    {
        var camGroup = FirstInstance<CameraGroup>.Object;
        var firstCamera = camGroup.firstCameraObject;
        var camViewport = firstCamera.GetComponent<CameraViewport>();
        var cameraZoom = firstCamera.GetComponent<CameraZoom>();

        var worldBounds = worldRectFromScreen.GetComponent<WorldRectangle>();
        var newBounds = camViewport.viewRect.boundsRect;

        //apply manual scale
        var scale = worldRectFromScreen.GetComponent<WorldRectangleFromScreenManualScale>();
        if (scale)
        {
            // A zoom of 2 with a factor of 4 scales the view rect by 0.5.
            var viewSize = cameraZoom.zoom / scale.manualScaleFactor;
            newBounds.ScaleAroundCenter(viewSize);
        }
        
        var normalizedRect = worldRectFromScreen.GetComponent<NormalizedRectangle>();
        if (normalizedRect)
        {
            // The sub-rect is taken before padding and offset, so those apply to the chosen part.
            newBounds = newBounds.GetNormalizedPartUnclamped(normalizedRect.normalizedRectangle);
        }
        var padding = worldRectFromScreen.GetComponent<PaddingComponent>();
        if (padding)
        {
            newBounds.Expand(padding.padding);
        }
        
        var offset = worldRectFromScreen.GetComponent<RectangleOffset>();
        if (offset)
        {
            // Setting center moves the rect and keeps its size, so center (0,0) with offset (1,-2)
            // becomes (1,-2).
            newBounds.center += offset.offset;
        }
        
        worldBounds.rect = newBounds;
    }
}
