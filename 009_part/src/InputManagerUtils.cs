/*
 * Restores an input manager's defaults: it sets releaseAll, resets the touch settings and restores
 * the configured layer mask.
 */
using UnityEngine;

public static class InputManagerUtils {
    public static void Reset(InputManager inputManager) {
        inputManager.releaseAll = true;
        inputManager.touchSettings = TouchSettings.Default;
        inputManager.currentLayerMask = inputManager.layerMask;
    }
}
