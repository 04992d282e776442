/*
 * Two update systems set a ButtonClickState click flag. One reacts to a keyboard key going down,
 * and the other reacts to enough fingers held on a touch screen for a set time. Neither system
 * clears the flag; both only set it to true.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ClickButtonWithKeyboard : AutoSystemData<ClickButtonWithKeyboard>
{
    public KeyCode key = KeyCode.Space;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((ClickButtonWithKeyboard obj, ButtonClickState buttonClicked) =>
            {
                Button button = obj.GetComponent<Button>();
                // A Button that exists but is not interactable suppresses the key. Objects without
                // a Button still respond to it.
                if (button && !button.interactable)
                {
                    return;
                }

                // Escape is ignored while the frame tick manager blocks it, and always on WebGL.
                if (obj.key == KeyCode.Escape)
                {
                    if (FrameTickManager.Object.blockEscape || GamePlatform.Object.platform == RuntimePlatform.WebGLPlayer)
                    {
                        return;
                    }
                }
                // GetKeyDown is true only in the update where the key goes down, so holding the
                // key clicks once.
                if (Input.GetKeyDown(obj.key))
                {
                    buttonClicked.clicked = true;
                }
            });
        }
    }
}

public class TouchDebugInput : AutoSystemData<TouchDebugInput>
{
    public int requiredTouchCount = 3;
    public float targetPressTime = 5;

    private float currentPressTime;
    private bool isPressed;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((TouchDebugInput obj, ButtonClickState buttonClicked) =>
            {
                // Press time accumulates in unscaled time, so a zero timeScale does not stall it.
                // Any update with fewer touches resets it to zero.
                if (Input.touchCount >= obj.requiredTouchCount)
                {
                    obj.currentPressTime += Time.unscaledDeltaTime;
                }
                else
                {
                    obj.currentPressTime = 0;
                }

                // Example with the defaults: three or more touches held for 5 seconds make this
                // true.
                bool actuallyPressed = obj.currentPressTime >= obj.targetPressTime;
                // The click fires only on the false-to-true edge, so holding longer does not click
                // again. Releasing flips isPressed back to false, which lets a new hold click.
                if (obj.isPressed != actuallyPressed)
                {
                    obj.isPressed = actuallyPressed;
                    if (obj.isPressed)
                    {
                        buttonClicked.clicked = true;
                    }
                }
            });
        }
    }
}
