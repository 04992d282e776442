using Playables.SystemFramework;
using UnityEngine;

/// <summary>
/// Base of every data component: an enabled instance is listed in AllInstances&lt;T&gt; for the
/// systems to visit, and the reactive systems of T hear of each enable and disable at once.
/// </summary>
public abstract class AutoSystemData<T> : MonoBehaviour where T : AutoSystemData<T>
{
    /// <summary>
    /// The first enabled instance, or null when there is none.
    /// </summary>
    public static T Object => FirstInstance<T>.Object;

    protected virtual void OnEnable()
    {
        AllInstances<T>.list.Add((T)this);
        ReactiveSubscribers<T>.Enabled((T)this);
    }

    protected virtual void OnDisable()
    {
        AllInstances<T>.list.Remove((T)this);
        ReactiveSubscribers<T>.Disabled((T)this);
    }
}
