/*
 * Base for systems that run their update only when the first FrameTickManager reports a tick
 * frame.
 */
using UnityEngine;

public abstract class FrameTickSystem<T> : SimpleSystem<T> where T : Component
{
    public override void OnUpdate()
    {
        var tickManager = FirstInstance<FrameTickManager>.Object;

        // With no manager present, the update is skipped entirely.
        if (tickManager == null || !tickManager.isTick)
        {
            return;
        }

        base.OnUpdate();
    }
}
