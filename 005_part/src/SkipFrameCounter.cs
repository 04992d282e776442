/// <summary>
/// Adds up the ticks the frame tick could not run in time (FrameTickManager.skippedTickCount).
/// </summary>
public class SkipFrameCounter : AutoSystemData<SkipFrameCounter>
{
    public int skippedTicks;

    public class Sys : SimpleSystem<SkipFrameCounter>
    {
        protected override void OnUpdateInstance(SkipFrameCounter obj)
        {
            var tickManager = FirstInstance<FrameTickManager>.Object;
            if (tickManager)
                obj.skippedTicks += tickManager.skippedTickCount;
        }
    }
}
