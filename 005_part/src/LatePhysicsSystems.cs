/// <summary>
/// Registers the two collision-sound systems ahead of the cleanup systems for the stay and enter
/// collectors.
/// </summary>
public class LatePhysicsSystems : UpdateSystemGroup
{
    public LatePhysicsSystems()
    {
        AddSystem<SoundOnCollisionEnter.OnCollisionSys>();
        AddSystem<SoundOnCollisionStay.OnCollisionSys>();
        AddSystem<OnCollisionStayCollector.CleanupSys>();
        AddSystem<OnCollisionEnterCollector.CleanupSys>();

    }
}
