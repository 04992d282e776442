/// <summary>
/// Updates its children in the order they were added; children that do not update are skipped.
/// Keeps no state while it runs, so a child may run the group again.
/// </summary>
public class UpdateSystemGroup : SystemGroup, IUpdatableSystem
{
    public virtual void OnUpdate()
    {
        for (int i = 0; i < systems.Count; i++)
        {
            var system = systems[i];
            if (system is UpdateSystemGroup group)
            {
                group.OnUpdate();
            }
            else if (system is IUpdatableSystem updatable && system.CanRun)
            {
                updatable.OnUpdate();
            }
        }
    }
}
