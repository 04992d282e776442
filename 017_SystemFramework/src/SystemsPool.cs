using System;
using System.Collections.Generic;

/// <summary>
/// Makes and keeps one system of each type. A new system is registered once, right after it is
/// made; DestroyAllSystems unregisters them all, the last made first.
/// </summary>
public class SystemsPool
{
    public static SystemsPool active;

    /// <summary>
    /// The pool whose GetOrCreateSystem is running, so the groups it makes take their children
    /// from it; the active pool otherwise.
    /// </summary>
    internal static SystemsPool creating => current ?? active;

    [ThreadStatic]
    private static SystemsPool current;

    private readonly Dictionary<Type, SystemBase> systems = new Dictionary<Type, SystemBase>();
    private readonly List<SystemBase> created = new List<SystemBase>();

    public T GetOrCreateSystem<T>() where T : SystemBase, new()
    {
        if (systems.TryGetValue(typeof(T), out var system))
        {
            return (T)system;
        }

        var outer = current;
        current = this;
        try
        {
            var newSystem = new T();
            systems[typeof(T)] = newSystem;
            created.Add(newSystem);
            newSystem.Register();
            return newSystem;
        }
        finally
        {
            current = outer;
        }
    }

    public void DestroyAllSystems()
    {
        for (int i = created.Count - 1; i >= 0; i--)
        {
            created[i].Unregister();
        }
        created.Clear();
        systems.Clear();
    }
}
