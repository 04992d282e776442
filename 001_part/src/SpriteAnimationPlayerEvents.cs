using System.Collections.Generic;

/// <summary>
/// Collects the ids of the animation events sent this update; cleared at the end of each update.
/// </summary>
public class SpriteAnimationPlayerEvents : AutoSystemData<SpriteAnimationPlayerEvents>
{
    public List<int> currentEvents = new List<int>();

    public class ClearSys : SimpleSystem<SpriteAnimationPlayerEvents>
    {
        protected override void OnUpdateInstance(SpriteAnimationPlayerEvents obj)
        {
            obj.currentEvents.Clear();
        }
    }
}
