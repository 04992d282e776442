using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One frame of a SpriteAnimation: its sprites for each look direction, the offset it moves the
/// object by, the names of the events it sends and the sound it plays.
/// </summary>
[Serializable]
public class SpriteAnimationFrame
{
    public List<SpriteData> spriteData = new List<SpriteData>();
    public Vector2 worldOffset;
    public List<string> events = new List<string>();
    public SoundDefinition sound;

    [NonSerialized] private List<int> eventIds;

    /// <summary>
    /// The global ids of the event names, in the same order.
    /// </summary>
    public List<int> generatedEventIds => eventIds ??= events.ConvertAll(AnimationEventManager.NameToGlobalEventId);
}
