/// <summary>
/// While present, clears initialized on the first AutoReset every update; CheckForAutoResetSys
/// starts a reset only when initialized is set.
/// </summary>
public class BlockAutoReset : AutoSystemData<BlockAutoReset>
{
    public class Sys : SimpleSystem<BlockAutoReset>
    {
        protected override void OnUpdateInstance(BlockAutoReset obj)
        {
            var autoReset = FirstInstance<AutoReset>.Object;
            if (autoReset)
            {
                autoReset.initialized = false;
            }
        }
    }
}
