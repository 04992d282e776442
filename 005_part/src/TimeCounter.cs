/*
 * Counts ticks at a configurable interval. Each update it subtracts the frame time from the
 * countdown. Each time the countdown is zero or below, it adds one interval and counts a tick.
 */
using UnityEngine;

public class TimeCounter : AutoSystemData<TimeCounter>
{
    public float timeUntilNextTick;
    public float tickInterval = 1.0f;
    public int tick;

    public class Sys : SimpleSystem<TimeCounter>
    {
        protected override void OnUpdateInstance(TimeCounter obj)
        {
            var timeCounter = obj.GetComponent<TimeCounter>();
            if (timeCounter.timeUntilNextTick > 0)
            {
                timeCounter.timeUntilNextTick -= Time.deltaTime;
            }

            // The lower limit of 0.01 keeps the loop below from running forever with a zero or
            // negative interval.
            timeCounter.tickInterval = Mathf.Max(0.01f, timeCounter.tickInterval);
            // Catches up several ticks after a long frame. Example: with a countdown of 0.05, an
            // interval of 0.1 and a 0.22 s frame, the countdown goes to -0.17, then -0.07, then
            // 0.03, which gives 2 ticks. The default countdown of 0 gives one tick on the first
            // update.
            while (timeCounter.timeUntilNextTick <= 0)
            {
                timeCounter.timeUntilNextTick += timeCounter.tickInterval;
                timeCounter.tick++;
            }
        }
    }
}
