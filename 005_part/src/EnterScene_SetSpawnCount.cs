/*
 * When its system runs, copies the configured count into the referenced SpawnCount component.
 */
using Playables.SystemFramework;

public class EnterScene_SetSpawnCount : AutoSystemData<EnterScene_SetSpawnCount>
{
    public class EnterSceneSys : SimpleSystem<EnterScene_SetSpawnCount>
    {
        protected override void OnUpdateInstance(EnterScene_SetSpawnCount obj)
        {
            obj.spawnCount.count = obj.count;
        }
    }

    public SpawnCount spawnCount;
    public int         count;
}
