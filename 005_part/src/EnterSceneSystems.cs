/// <summary>
/// Registers the scene-entry systems, led by the camera viewport group that SetupSceneSystems also
/// registers, and ending with two LevelProgress systems whose TrackStartSys pairs with TrackEndSys
/// in LeaveSceneSystems.
/// </summary>
public class EnterSceneSystems : UpdateSystemGroup
{
    public EnterSceneSystems()
    {
        AddSystem<UpdateCameraViewportSystemsGroup>(); 
        
        AddSystem<SpawnCharactersFromPositions_EnterScene.Sys>();
        AddSystem<EnterScene_CreateOneToManyFallScene.EnterSceneSys>();
        AddSystem<EnterScene_PlaySound.EnterSceneSys>();
        AddSystem<EnterScene_RequestAction.EnterSceneSys>();
        AddSystem<EnterScene_SetMixerSnapshot.EnterSceneSys>();
        AddSystem<EnterScene_SetAtmo.EnterSceneSys>();
        AddSystem<EnterScene_SetMixerSnapshots.EnterSceneSys>();
        AddSystem<EnterScene_SetObjectActiveState.EnterSceneSys>();
        AddSystem<EnterScene_SetSpawnCount.EnterSceneSys>();
        
        AddSystem<LevelProgress.UnlockProgressSys>();
        AddSystem<LevelProgress.TrackStartSys>(); 
    }
    
}
