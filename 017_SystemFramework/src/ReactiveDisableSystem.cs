using Playables.SystemFramework;
using UnityEngine;

/// <summary>
/// Called at once whenever a T is disabled, for as long as the system is registered.
/// </summary>
public abstract class ReactiveDisableSystem<T> : SystemBase where T : Component
{
    public override void Register()
    {
        base.Register();
        ReactiveSubscribers<T>.onDisable.Add(Call);
    }

    public override void Unregister()
    {
        ReactiveSubscribers<T>.onDisable.Remove(Call);
        base.Unregister();
    }

    private void Call(T obj)
    {
        if (CanRun) OnDisable(obj);
    }

    protected abstract void OnDisable(T obj);
}
