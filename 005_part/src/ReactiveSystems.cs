/// <summary>
/// Registers the reactive systems. Most react to enable or disable, covering character, layer,
/// audio, camera and input managers, rectangle and bounds setup, and UI. Several come as enable and
/// disable pairs registered side by side. Two input-state types, InputStateReactiveSys and
/// InputStateReactiveSystem, are both registered. TriggerColliderOwnerChangeCounter.Sys is also
/// registered in PhysicsSystems. Game creates this group when enabled but does not update it there.
/// </summary>
public class ReactiveSystems : UpdateSystemGroup
{
    public ReactiveSystems()
    {
        AddSystem<CharacterManager.ReactiveEnableSys>();
        AddSystem<LayerManager.ReactiveEnableSystem>();
        AddSystem<AudioSystemManager.ReactiveSys>();
        AddSystem<SpriteAnimationPlayer_EnableReactiveSystem>();
        AddSystem<SpriteAnimationPlayer_DisableReactiveSystem>();
        AddSystem<CharacterMovementSettings.ReactiveSys>();
        AddSystem<CharacterGroupFindChildrenOnEnableSystem>();

        AddSystem<InputStateReactiveSys>();
#region Rectangle bounds and location
        AddSystem<WorldRectangleFromChildren.ReactiveSys>();
        AddSystem<WorldRectangleFromColliders.ReactiveSys>();
        AddSystem<WorldRectangleFromRendererBounds.ReactiveSys>();
        AddSystem<LocalRectangle.ReactiveSys>();
        AddSystem<WorldRectangleFromScreen.ReactiveSys>();
        AddSystem<PulsateScale.ReactiveSys>();
#endregion
        AddSystem<BoundsStateGetContainerFromParent.ReactiveSys>();
        AddSystem<BoundsStateReactiveEnableSystem>();
        AddSystem<BoundsStateReactiveDisableSystem>();
        AddSystem<RandomizeRadiusSystem_Reactive>();
        AddSystem<CircleColliderRadiusFromRadiusSystem_Reactive>();
        AddSystem<PlayAnimationOnceAfterEnable.ReactiveEnableSystem>();
        AddSystem<PlaySoundOnceAfterEnable.ReactiveEnableSys>();
        AddSystem<CharacterFallingInHole.ReactiveSys>();
        AddSystem<CameraSlotMovementReactiveEnableSystem>();
        AddSystem<CameraSlotMovementReactiveDisableSystem>();
        AddSystem<ReactiveInputEventCollectionCleanupSystem>();
        AddSystem<ReactiveCleanupReleasedGrabbablesSystem>();
        AddSystem<FillSlotGroupOnEnableSystem>();
        AddSystem<CameraViewportCameraManagerSystem_Reactive>();
        AddSystem<ReactiveCameraGroupSystem>();
        AddSystem<CameraViewport.ReactiveSys>();
        AddSystem<InputStateReactiveSystem>();
        AddSystem<InputFeedbackReactiveSystem>();
        AddSystem<TargetCameraUseFirst.ReactiveSys>();
        AddSystem<ConstrainedMassShapeRectVisibilityReactiveSystem>();
        AddSystem<ConstrainedMassShapeCircleVisibilityReactiveSystem>();
        AddSystem<ConstrainedMassVisibilityReactiveSystem>();
        AddSystem<GameSceneReferenceFindInParentReactiveSystem>();
        AddSystem<Direction2DFromTransformReactiveSystem>();
        AddSystem<CharacterInputObjectManagerReactiveEnableSystem>();
        AddSystem<CharacterInputObjectManagerReactiveDisableSystem>();
        AddSystem<Farter.ReactiveSys>();
        AddSystem<Singer.ReactiveSys>();
        AddSystem<TriggerColliderOwnerChangeCounter.Sys>();
        AddSystem<DiveControlledCharacterSelector.ReactiveSys>();
        AddSystem<DiveControlledCharacter.ReactiveEnableSys>();
        AddSystem<DiveControlledCharacter.ReactiveDisableSys>();
        AddSystem<UIGraphicColorFromLocation.ReactiveSys>();
        AddSystem<LocationBasedMaterial.ReactiveSys>();
        AddSystem<UIEnableButtonIfSceneLoaded.ReactiveSys>();
        
        AddSystem<EnableDisableCheck.ReactiveEnableSys>();
        AddSystem<EnableDisableCheck.ReactiveDisableSys>();
        AddSystem<BillboardRotation.ReactiveSys>();
        AddSystem<UIDisableSoftmaskOnPlatform.ReactiveSys>();

    }
}
