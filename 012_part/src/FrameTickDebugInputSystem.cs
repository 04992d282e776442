/*
 * Editor-only keyboard controls that switch the FrameTickManager between automatic running, manual
 * stepping and fast-forward. T first switches to manual mode, and each later press sets skipFrame.
 * Escape returns to auto mode at normal speed. F runs auto mode at five times speed.
 */
using UnityEngine;

public class FrameTickDebugInputSystem : SimpleSystem<FrameTickManager>
{
    protected override void OnUpdateInstance(FrameTickManager frameTickManager)
    {
        // blockEscape reflects the state left by the previous update, so a key pressed this update
        // affects it only on the next update.
        frameTickManager.blockEscape = frameTickManager.fastForward || frameTickManager.updateMode == FrameTickManager.UpdateMode.Manual;

        if (Application.isEditor)
        {
            if (Input.GetKeyDown(KeyCode.T))
            {
                frameTickManager.fastForward = false;
                Time.timeScale = 1f;

                if (frameTickManager.updateMode == FrameTickManager.UpdateMode.Auto)
                {
                    frameTickManager.updateMode = FrameTickManager.UpdateMode.Manual;
                }
                else
                {
                    // Already in manual mode, so a further T press sets skipFrame instead of
                    // changing the mode.
                    frameTickManager.skipFrame = true;
                }
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                frameTickManager.fastForward = false;
                Time.timeScale = 1f;
                frameTickManager.updateMode = FrameTickManager.UpdateMode.Auto;
            }

            if (Input.GetKeyDown(KeyCode.F))
            {
                frameTickManager.fastForward = true;
                Time.timeScale = 5f;
                frameTickManager.updateMode = FrameTickManager.UpdateMode.Auto;
            }
        }
    }
}
