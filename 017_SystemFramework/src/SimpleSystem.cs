using UnityEngine;

/// <summary>
/// Calls OnUpdateInstance once for every enabled T, subclasses of T included.
/// </summary>
public abstract class SimpleSystem<T> : UpdateSystem where T : Component
{
    public override void OnUpdate()
    {
        ForEach<T>(OnUpdateInstance);
    }

    protected abstract void OnUpdateInstance(T obj);
}
