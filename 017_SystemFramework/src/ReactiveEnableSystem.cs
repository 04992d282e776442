using Playables.SystemFramework;
using UnityEngine;

/// <summary>
/// Called at once whenever a T is enabled, for as long as the system is registered.
/// </summary>
public abstract class ReactiveEnableSystem<T> : SystemBase where T : Component
{
    public override void Register()
    {
        base.Register();
        ReactiveSubscribers<T>.onEnable.Add(Call);
    }

    public override void Unregister()
    {
        ReactiveSubscribers<T>.onEnable.Remove(Call);
        base.Unregister();
    }

    private void Call(T obj)
    {
        if (CanRun) OnEnable(obj);
    }

    protected abstract void OnEnable(T obj);
}
