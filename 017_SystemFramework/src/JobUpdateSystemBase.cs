using Unity.Jobs;
using UnityEngine;

/// <summary>
/// Calls OnUpdateInstance once for every enabled T and completes the jobs it returns before the
/// next system runs.
/// </summary>
public abstract class JobUpdateSystemBase<T> : UpdateSystem where T : Component
{
    public override void OnUpdate()
    {
        JobForEach<T>(OnUpdateInstance);
    }

    protected abstract JobHandle OnUpdateInstance(T obj);
}
