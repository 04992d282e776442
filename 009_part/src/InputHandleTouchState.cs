/*
 * Configures a handle's touch area and holds the objects it touches. TouchSettings gives grow and
 * shrink times, radius bounds and an offset. The state keeps the current radius, its lerp factor
 * and the touched list that the touch event system reads.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct TouchSettings {
    public float    touchGrowTime;
    public float    touchShrinkTime;
    public float    maxTouchRadius;
    public float    minTouchRadius;
    public Vector2  offset;
    /// <summary>
    /// Defaults are a grow time of 0.5, a shrink time of 0.3, both radius bounds zero and no
    /// offset.
    /// </summary>
    public static TouchSettings Default => new TouchSettings {
        touchGrowTime   = 0.5f,
        touchShrinkTime = 0.3f,
        maxTouchRadius  = 0,
        minTouchRadius  = 0,
        offset          = Vector2.zero
    };
}

public class InputHandleTouchState : AutoSystemData<InputHandleTouchState>, IPoolReturnHandler {
    public LayerMask touchLayerMask;
    public TouchSettings touchSettings;

    private float _currentTouchRadius;

    public float currentTouchRadius {
        get => _currentTouchRadius;
        internal set => _currentTouchRadius = value;
    }

    private float _touchRadiusLerp;

    public float touchRadiusLerp {
        get => _touchRadiusLerp;
        internal set => _touchRadiusLerp = value;
    }

    public List<GameObject> touchedObjects = new List<GameObject>();

    public void ResetForPooling() {
        touchedObjects.Clear();
        touchRadiusLerp     = 0;
        currentTouchRadius  = 0;
        touchSettings = TouchSettings.Default;
        // -1 sets every bit, so the mask includes all layers.
        touchLayerMask = -1;
    }
}
