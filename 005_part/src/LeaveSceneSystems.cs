/// <summary>
/// Scene-leave systems; TrackEndSys pairs with LevelProgress.TrackStartSys in EnterSceneSystems.
/// </summary>
public class LeaveSceneSystems : UpdateSystemGroup
{
    public LeaveSceneSystems()
    {
        
        AddSystem<LeaveScene_DestroyGroupCharacters.Sys>();
        AddSystem<LeaveScene_PlaySound.LeaveSceneSys>();
        AddSystem<LevelProgress.TrackEndSys>(); 
    }
    
}
