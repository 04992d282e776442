/*
 * Grows a handle's touch radius while it is pressed and shrinks it otherwise. It then fills
 * touchedObjects with the input object of each collider overlapping a circle at position plus
 * touchSettings.offset.
 */
using UnityEngine;

public class InputHandleTouchSystem : SimpleSystem<InputHandleTouchState> {
    /// <summary>
    /// One buffer is shared by all handles; overlaps beyond 2048 are not reported.
    /// </summary>
    private readonly Collider2D[] results = new Collider2D[2048];

    protected override void OnUpdateInstance(InputHandleTouchState obj) {
        if (obj.GetComponent<InputHandlePressedState>().IsPointerPressed) {
            // Each frame adds deltaTime/touchGrowTime; with a 0.5 s grow time and 0.1 s frames
            // that is 0.2, so full size takes five frames. A grow time of zero jumps straight to
            // 1.
            obj.touchRadiusLerp = obj.touchSettings.touchGrowTime > 0
                ? obj.touchRadiusLerp + Time.deltaTime / obj.touchSettings.touchGrowTime
                : 1;
        }
        else {
            obj.touchRadiusLerp = obj.touchSettings.touchShrinkTime > 0
                ? obj.touchRadiusLerp - Time.deltaTime / obj.touchSettings.touchShrinkTime
                : 0;
        }

        // Clamping keeps the radius between minTouchRadius and maxTouchRadius.
        obj.touchRadiusLerp = Mathf.Clamp01(obj.touchRadiusLerp);
        obj.currentTouchRadius = Mathf.Lerp(obj.touchSettings.minTouchRadius, obj.touchSettings.maxTouchRadius,
            obj.touchRadiusLerp);
        var size = Physics2D.OverlapCircleNonAlloc((Vector2) obj.GetComponent<InputHandlePositionState>().position +
                                                   obj.touchSettings.offset, obj.currentTouchRadius, results,
            obj.touchLayerMask);

        obj.touchedObjects.Clear();
        for (int i = 0; i < size; i++) {
            var go = InputHandleUtils.GetInputObject(results[i]);
            obj.touchedObjects.Add(go);
        }
    }
}
