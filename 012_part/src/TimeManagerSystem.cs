/// <summary>
/// Copies each FrameTickManager's time into TimeManager.frameTickTime, so with several instances
/// the last one visited wins.
/// </summary>
public class TimeManagerSystem : UpdateSystem
{
    public override void OnUpdate()
    {
        ForEach((FrameTickManager obj) => {
            TimeManager.frameTickTime = obj.time;
        });
    }
}

public static class TimeManager
{
    public static float frameTickTime;
}
