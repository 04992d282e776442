using UnityEngine;

/// <summary>
/// The first enabled instance of T, or null when none is enabled.
/// </summary>
public static class FirstInstance<T> where T : Component
{
    public static T Object
    {
        get
        {
            var objects = AllInstances<T>.list.objects;
            return objects.Count > 0 ? objects[0] : null;
        }
    }
}
