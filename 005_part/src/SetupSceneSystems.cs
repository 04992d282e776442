/// <summary>
/// Registers scene setup as nested groups and systems: the camera viewport group, fit-on-screen,
/// the BaseLineSystems curve group, and the rectangle and padding groups. Range and position
/// generation, character spawning, scene-specific setup, kinematic setup, line finding and line
/// mesh setup follow, ending with Setup_LineSettings_End. The camera viewport and padding groups
/// are also registered in EnterSceneSystems and UISystemsGroup.
/// </summary>
internal class SetupSceneSystems : UpdateSystemGroup
{
    public SetupSceneSystems()
    {
        AddSystem<UpdateCameraViewportSystemsGroup>(); 
        AddSystem<FitOnScreen.Sys>();
        
        AddSystem<BaseLineSystems>(); 
        AddSystem<Setup_RangeOnLine.Sys>();
        
        AddSystem<UpdateWorldRectangleSystemGroup>();
        AddSystem<UpdatePaddingSystemGroup>();

        AddSystem<SetPositionInRectangle.Sys>(); 
        
        AddSystem<LineIntersectionToFloatAlongLine1.Sys>();
        AddSystem<FloatValuesToRange.Sys>();
        AddSystem<RangeToIntValue.Sys>();
        
        AddSystem<Setup_GeneratePositions.SetupSys>();
        AddSystem<SpawnInstantiatorReference.Sys>();
        AddSystem<SpawnCharactersFromPositions_Setup.Sys>();
        AddSystem<SpawnCharacterInSlots_Setup.SetupSys>();

        AddSystem<Setup_MoveAlongStream.SetupSys>(); 
        AddSystem<Setup_TwoDirScene.SetupSys>(); 
        AddSystem<Setup_TwoDirAllPointingScene.SetupSys>(); 
        AddSystem<Setup_SurfaceTension.SetupSys>(); 

        AddSystem<Setup_SetRectKinematic.SetupSys>();
        AddSystem<Setup_SetKinematicWithRaycasts.SetupSys>();
        
        AddSystem<LineSimulation_FindLinesSys>();
        
        AddSystem<Setup_Fluid1DChannelMeshInstantiator.SetupSys>();
        AddSystem<Setup_LineSettings_End.SetupSys>();

    }
    
}
