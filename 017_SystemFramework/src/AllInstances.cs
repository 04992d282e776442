using Playables.SystemFramework;
using UnityEngine;

/// <summary>
/// The enabled instances of T, in the order they were enabled (changed by removals).
/// </summary>
public static class AllInstances<T> where T : Component
{
    public static readonly InstanceList<T> list = new InstanceList<T>();
}
