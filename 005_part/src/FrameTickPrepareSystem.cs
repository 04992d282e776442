/*
 * Decides, once per frame, whether the FrameTickManager ticks at the fixed step of 1/fps. It first
 * resets isTick and skippedTickCount. In OnFrame mode it either ticks every frame or ticks once
 * enough local time has passed since the last tick. In OnPostPhysics mode it ticks only when
 * skipFrame has been set, and it consumes that flag. On a tick, tickCount and time advance by one
 * fixed step. localTime is advanced by the frame delta last of all.
 */
using UnityEngine;

/// <summary>
/// Auto-generated system for FrameTickManager
/// </summary>
public class FrameTickPrepareSystem : SimpleSystem<FrameTickManager>
{
    protected override void OnUpdateInstance(FrameTickManager obj)
    {
        obj.isTick = false;
        obj.skippedTickCount = 0;
        obj.tickDeltaTime = 1f / obj.fps;

        switch (obj.updateMode)
        {
            case FrameTickManager.UpdateMode.OnFrame:
                {
                    if (obj.updateEveryFrame)
                    {
                        obj.isTick = true;
                        obj.tickReferenceTime = obj.localTime;
                        obj.skippedTickCount = 0;
                        obj.realTickDeltaTime = obj.tickDeltaTime;                       
                    }
                    else
                    {
                        // Example: at fps 30 the step is about 0.0333. With tickReferenceTime 1.0,
                        // localTime 1.02 and deltaTime 0.0167, the lookahead adds 0.01, and
                        // 0.03/0.0333 floors to 0, so there is no tick. On the next frame, at
                        // localTime 1.0367, 0.0467/0.0333 floors to 1, so it ticks. The 0.6-frame
                        // lookahead lets a tick fire when less than about 60% of a frame remains.
                        var tickNumber = Mathf.FloorToInt((obj.localTime + Time.deltaTime * 0.6f - obj.tickReferenceTime) / (obj.tickDeltaTime));

                        if (tickNumber > 0)
                        {
                            obj.isTick = true;

                            var lastTickReferenceTime = obj.tickReferenceTime;

                            obj.tickReferenceTime = obj.localTime;

                            // The gap actually measured between ticks, which can differ from the
                            // fixed tickDeltaTime. It is 0.0367 in the example above.
                            obj.realTickDeltaTime = (obj.tickReferenceTime - lastTickReferenceTime);
                        }

                        // The number of whole steps beyond the first that fit into the gap. For
                        // example, a tickNumber of 3 gives 2, and a frame without a tick gives 0.
                        obj.skippedTickCount = Mathf.Max(0, tickNumber - 1);
                    }
                    break;
                }
            case FrameTickManager.UpdateMode.OnPostPhysics:
                {
                    if (obj.skipFrame)
                    {
                        obj.isTick = true;
                        obj.skipFrame = false;
                    }

                    // In this mode the reference time simply follows localTime every frame.
                    obj.tickReferenceTime = obj.localTime;
                    break;
                }
        }

        if (obj.isTick)
        {
            obj.tickCount++;
            // time advances by the fixed step rather than by the measured gap, so it always equals
            // the tick count times the step size.
            obj.time += obj.tickDeltaTime;
        }

        obj.localTime += Time.deltaTime;
    }
}
