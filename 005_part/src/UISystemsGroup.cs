/// <summary>
/// Registers the UI systems: canvas camera, keyboard and debug input, and buttons and toggles. The
/// object state machine comes next, with LeaveStateSys before EnterStateSys, the EnterState_
/// systems after them and ObjectFSMState.ResetStateSys last. Level list, unlock and
/// loading-progress systems follow. Scroll handling runs from reset and drag tracking through
/// targeting to UIScrollMoveToTarget. Then come scene preview, scroll indicators, pulsing,
/// localisation, canvas scale, the padding group shared with SetupSceneSystems, and cursor systems.
/// UIEnableButtonIfSceneLoaded, UIGraphicColorFromLocation and PulsateScale each also have a
/// reactive system in ReactiveSystems.
/// </summary>
internal class UISystemsGroup : UpdateSystemGroup
{
    public UISystemsGroup()
    {
        AddSystem<UICanvasCameraFromCameraRef.Sys>();
        AddSystem<ClickButtonWithKeyboard.Sys>();
        AddSystem<ClickButtonDebugKeySequence.Sys>();
        AddSystem<TouchDebugInput.Sys>();
        AddSystem<UIToggle_SetObjectActive.Sys>();
        AddSystem<UIToggle_Settings.Sys>();
        AddSystem<UIButton_SetProgress.Sys>();
        AddSystem<UIButton_WebLink.Sys>();
        AddSystem<UIButton_ResetAll.Sys>();
        AddSystem<UIButton_LoadNextScene.Sys>();
        AddSystem<UIButton_Unload.Sys>();
        AddSystem<UIButton_ToggleObjectActive.Sys>();
        AddSystem<UIButton_SkipCurrentScene.Sys>();
        AddSystem<UIButtonLoadScene.Sys>();
        AddSystem<UIButtonJumpToSceneButton.Sys>();
        AddSystem<UIButtonSelectLanguage.Sys>(); 
        AddSystem<ChangeStateOnClick.Sys>();
        AddSystem<QuitOnClick.Sys>();
        AddSystem<ChangeUIStateWhenAutoResetting.Sys>();
        AddSystem<ObjectFSM.LeaveStateSys>(); 
        AddSystem<ObjectFSM.EnterStateSys>(); 
        AddSystem<EnterState_TimeScale.Sys>(); 
        AddSystem<EnterState_InputEnabled.Sys>(); 
        AddSystem<EnterState_MouseVisible.Sys>(); 
        AddSystem<EnterState_AudioMixerSnapshot.Sys>(); 
        AddSystem<UIStateLoading.EnterStateSys>();
        AddSystem<UIStateLoading.ChangeStateIfFinishedSys>();
        AddSystem<ObjectFSMState.ResetStateSys>(); 
        
        AddSystem<LevelItemInstantiator.Sys>(); 
        AddSystem<LevelListButtonActiveTracker.Sys>(); 
        AddSystem<UnlockedState.Sys>();
        AddSystem<UnlockToImageColor.Sys>();
        
        AddSystem<LoadingProgress.ResetOnEnableSys>(); 

        AddSystem<UIScrollResetOnEnable.Sys>();
        AddSystem<UILockVerticalScrollVelocity.Sys>();
        AddSystem<UIScrollIsDragging.Sys>();
        AddSystem<UIScrollContentHorizontalListPadding.Sys>();
        AddSystem<UIRebuildLayoutForScrollOnEnable.Sys>();
        AddSystem<UIScrollTargetFromSlots.Sys>();
        AddSystem<UIScrollTargetFromActiveScene.Sys>();
        AddSystem<UIScrollAutoMovementType.Sys>();
        AddSystem<UIScrollMoveToTarget.Sys>();
        
        AddSystem<UIEnableButtonIfSceneLoaded.UpdateSys>();
        AddSystem<UIEnableObjectInPlatformsTarget.Sys>();
        AddSystem<UIEnableGraphicIfButtonInteractable.UpdateSys>();
        AddSystem<UIScenePreview.Sys>();
        
        AddSystem<UIScrollIndicatorContainer.Sys>();
        AddSystem<UIScrollIndicatorStateToScale.Sys>();
        
        AddSystem<PulsateWhenEntryPointIsCurrentScene.Sys>();
        AddSystem<PulsateScale.Sys>();
        
        AddSystem<UIPerformanceDisplay.Sys>(); 
        AddSystem<UILoadingBar.Sys>(); 
        AddSystem<UIGraphicColorFromLocation.Sys>();
        AddSystem<ActivateObjectForLanguage.Sys>();
        AddSystem<LanguageFromCurrent.Sys>(); 
        AddSystem<LocalizedText.Sys>();
        AddSystem<LocalizedTextToUISys>();   
        AddSystem<TMPMaterialOverrides.Sys>(); 
        AddSystem<UICanvasScaleOutputMultiplierFromScreenSize.Sys>();
        AddSystem<UpdatePaddingSystemGroup>();
        AddSystem<SetCursorUpdateMode.Sys>();
        AddSystem<CursorManagerSystem>();
        AddSystem<CursorFromFluidLineInput.Sys>();
        
    }
    
}
