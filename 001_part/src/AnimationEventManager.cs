using System.Collections.Generic;

/// <summary>
/// Gives every animation event name one id for the whole game.
/// </summary>
public static class AnimationEventManager
{
    static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

    public static int NameToGlobalEventId(string name)
    {
        if (!ids.TryGetValue(name, out var id))
        {
            id = ids.Count;
            ids.Add(name, id);
        }
        return id;
    }
}
