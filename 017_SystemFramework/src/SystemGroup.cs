using System.Collections.Generic;

/// <summary>
/// Holds child systems in the order they were added; the children come from the pool that is
/// creating the group, so one instance of each system type is shared by every group.
/// </summary>
public class SystemGroup : SystemBase
{
    protected readonly List<SystemBase> systems = new List<SystemBase>();

    protected void AddSystem<T>() where T : SystemBase, new()
    {
        systems.Add(SystemsPool.creating.GetOrCreateSystem<T>());
    }
}
