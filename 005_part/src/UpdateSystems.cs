/*
 * Builds the main update pipeline as one long, ordered list of AddSystem<T> registrations on an
 * UpdateSystemGroup. By name, the entries fall into stages: platform and settings reads, then
 * scene and frame-tick setup, input handles and events, then character animation, value plumbing,
 * spawning, lines and fluids, squeeze holes, swimming, diving, bounds and gameplay conditions.
 * After those come destruction, audio, mesh generation, camera and late visuals, and finally
 * settings writes and loading. Every entry is a bare type argument with no settings, so a system's
 * position in this list is all this file decides about it.
 */
using Playables.Bezier;

public class UpdateSystems
: UpdateSystemGroup
{
  /// <summary>
  /// The constructor makes only unconditional AddSystem&lt;T&gt; calls, so the pipeline is fixed
  /// once this object is built. Some types are listed twice: CameraViewport.Sys, BoolValueLatch.Sys
  /// and both ConstrainByShape systems. WorldRectangleFromScreen.UpdateRectSys is added here
  /// directly and also sits inside UpdateWorldRectangleSystemGroup.
  /// </summary>
  public UpdateSystems()
  {
     // Both platform systems come first, so every later entry, including the settings reads, sits
     // after them in the list.
     AddSystem<GamePlatform.Sys>();
     AddSystem<GamePlatformOverride.Sys>();
     // The bool, int and string settings reads come before the generic GameSettingsItem read, and
     // all four precede the language-from-settings system; their WriteSettingsSys counterparts sit
     // at the end of the list in the same order.
     AddSystem<GameSettingsItemBool.ReadSettingsSys>();
     AddSystem<GameSettingsItemInt.ReadSettingsSys>();
     AddSystem<GameSettingsItemString.ReadSettingsSys>();
     AddSystem<GameSettingsItem.ReadSettingsSys>();
     AddSystem<LocalizationLanguageFromSettings.Sys>();
     AddSystem<InstantiatorComponent.Sys>();
     AddSystem<FillPool.Sys>();
     AddSystem<ScreenManager.Sys>();
     AddSystem<SetSpeakerMode.Sys>();
     // RequestNextSceneSystem is added directly before ChangeSceneSystem, and both come after the
     // instantiator, pool filling and screen manager.
     AddSystem<GameSceneGroup.RequestNextSceneSystem>();
     AddSystem<GameSceneGroup.ChangeSceneSystem>();
     // In the frame-tick block, debug input and FrameTickPrepareSystem precede the tick debug,
     // FPS, profiling and animation pre-update systems, and TimeManagerSystem closes the block
     // before any gameplay system.
     AddSystem<DeltaTimeDebug.Sys>();
     AddSystem<FrameTickDebugInputSystem>();
     AddSystem<FrameTickPrepareSystem>();
     AddSystem<FrameTickDebug.Sys>();
     AddSystem<FpsManager.Sys>();
     AddSystem<FrameTickProfileSystem>();
     AddSystem<FrameTickSystemAnimationSystemSettings_PreUpdate>();
     AddSystem<TimeManagerSystem>();
     // The marker is looked up in previous siblings before its address is set on following
     // siblings, and both steps precede taking a scene reference from the next sibling.
     AddSystem<EntryPointMarkerReferenceFindInPreviousSiblings.Sys>();
     AddSystem<EntryPointMarkerSetAddressToFollowingSiblingsSystem>();
     AddSystem<GameSceneReferenceFromNextSibling.Sys>();
     // CameraViewport.Sys is added here after the zoom-to-ortho-size system, and again near the
     // end, after the camera rotation systems.
     AddSystem<CameraOrthoSizeFromZoom.Sys>();
     AddSystem<CameraViewport.Sys>();
     AddSystem<OverrideAudioScale.Sys>();
     AddSystem<IntegrateVelocity1DUpdate.UpdateSys>();
     AddSystem<SkipFrameCounter.Sys>();
     AddSystem<SetInputTouchSettings.Sys>();
     AddSystem<SetInputTouchLayer.Sys>();
     // Input runs in stages. The event collection is cleaned and handles are created, then handles
     // are fed from Unity. Position follows in pre, raycast, transform and final steps, then press
     // state in pre, from-Unity, prepare-for-destroy, cancel-over-UI and final steps. Object
     // raycast, touch and UI come next.
     AddSystem<InputEventCollectionCleanupSystem>();
     AddSystem<InputManagerCreateHandlesSystem>();
     AddSystem<InputHandleFromUnitySourceSystem>();
     AddSystem<InputHandlePrePositionSystem>();
     AddSystem<InputHandleRaycastToPositionSystem>();
     AddSystem<InputHandleTransformToPositionState.Sys>();
     AddSystem<InputHandlePositionSystem>();
     AddSystem<InputHandlePrePressStateSystem>();
     AddSystem<InputHandlePressStateFromUnitySystem>();
     AddSystem<InputHandlePreparePressStateForDestroySystem>();
     // Placing this between the Unity press read and the final press-state system means the final
     // press state comes after the over-UI cancel.
     AddSystem<CancelPressOverUISystem>();
     AddSystem<InputHandlePressStateSystem>();
     AddSystem<InputHandleRaycastToObjectSystem>();
     AddSystem<InputHandleTouchSystem>();
     AddSystem<InputHandleUISystem>();
     // Pressed, grab and touch events are generated before they are collected and copied, first to
     // the manager and then to targets. Interface events are sent only after both copies, and the
     // grabbable updates follow.
     AddSystem<InputHandleGeneratePressedEventsSystem>();
     AddSystem<InputHandleGenerateGrabEventsSystem>();
     AddSystem<InputHandleGenerateTouchEventsSystem>();
     AddSystem<InputHandleEventCollector.Sys>();
     AddSystem<CopyEventsFromHandlesToManagerSystem>();
     AddSystem<CopyEventsFromHandlesToTargetsSystem>();
     AddSystem<InputManagerSendInterfaceEventsSystem>();
     AddSystem<UpdateGrabbableSystem>();
     AddSystem<UpdateGrabbableGroupSystem>();
     AddSystem<PhysicsGrabbableSystem>();
     AddSystem<InputStateUpdateSystem>();
     AddSystem<InputFeedbackUpdateSystem>();
     AddSystem<CharacterGroupInputState.Sys>();
     // Positions and rotations derived from the scene angle come before 2D positioning and
     // on-screen fitting. Those come before movement settings and the rectangle and circle shape
     // checks, which follow the shape's circle being built from transform and radius.
     AddSystem<TargetCameraUseFirst.Sys>();
     AddSystem<MirrorPositionBasedOnSceneAngle.Sys>();
     AddSystem<MirrorRotationBasedOnSceneAngle.Sys>();
     AddSystem<TransformRotationFromSceneAngle.Sys>();
     AddSystem<Position2DFromTarget.Sys>();
     AddSystem<FitOnScreen.Sys>();
     AddSystem<CharacterMovementSettings.Sys>();
     AddSystem<SetPositionInRectangle.Sys>();
     AddSystem<CircleComponentFromTransformAndRadius.Sys>();
     AddSystem<GeometryShapeStateCheckRectSystem>();
     AddSystem<GeometryShapeStateCheckCircleSystem>();
     // StopwatchSelectSpeed precedes Stopwatch. Character animation then runs as a chain:
     // frame-tick character state, sprite animation prepare and step, events and finishing,
     // character finish animations, frame-tick physics, the FSM state change, then end-mode and
     // play-animation.
     AddSystem<StopwatchSelectSpeed.Sys>();
     AddSystem<Stopwatch.Sys>();
     AddSystem<CharacterSystem_State_FrameTick>();
     AddSystem<SpriteAnimationPlayer_PrepareAndStepSystem>();
     AddSystem<SpriteAnimationPlayer_SendEventsAndFinishAnimationsSystem>();
     AddSystem<CharacterSystem_FinishAnimations_FrameTick>();
     AddSystem<FrameTickPhysicsSystems>();
     AddSystem<ComponentFSM.ChangeStateSys>();
     AddSystem<SpriteAnimationPlayer_ApplyEndModeSystem>();
     AddSystem<SpriteAnimationPlayer_PlayAnimationsSystem>();
     // The value plumbing produces raw floats and ints first through the many ...ToFloat and
     // ...ToInt systems. Distance, multiply, mapping, curve mapping and DoMath then transform
     // them, before the int limiter, difference and count consumers.
     AddSystem<TimeCounter.Sys>();
     AddSystem<DiveProgress.Sys>();
     // This is the same type that UpdateWorldRectangleSystemGroup adds first, and that group is
     // added further down.
     AddSystem<WorldRectangleFromScreen.UpdateRectSys>();
     AddSystem<LineIntersectionToFloatAlongLine1.Sys>();
     AddSystem<DiveProgressToFloat.Sys>();
     AddSystem<Position1DToFloatValue.Sys>();
     AddSystem<PositionToFloatValue.Sys>();
     AddSystem<RectToFloatValue.Sys>();
     AddSystem<SharedPointingAngleToFloat.Sys>();
     AddSystem<TimeToFloat.Sys>();
     AddSystem<LastInputTimeToFloat.Sys>();
     AddSystem<BoundsActionResultCountAddToInt.Sys>();
     AddSystem<HoleFallCountToIntValue.Sys>();
     AddSystem<TimeCounterToIntValue.Sys>();
     AddSystem<CharacterGroupCountToInt.Sys>();
     AddSystem<CharacterGroupCountOnScreenToInt.Sys>();
     AddSystem<RectanglePackingCountToInt.Sys>();
     AddSystem<PositionCountToInt.Sys>();
     AddSystem<SingCountToInt.Sys>();
     AddSystem<ActionStartCountToInt.Sys>();
     AddSystem<CalculateDistance.Sys>();
     AddSystem<MultiplyValue.Sys>();
     AddSystem<ValueMappingComponentSource.Sys>();
     AddSystem<MapValue.Sys>();
     AddSystem<MapValueWithCurve.Sys>();
     AddSystem<IntValueToIntValueMax.Sys>();
     AddSystem<DoMath.Sys>();
     AddSystem<IntValueLimiter.Sys>();
     AddSystem<IntValueDifference.Sys>();
     // The spawn and keep-group counts are set before KeepGroupCount, MaxGroupCount and the
     // empty-group spawn count. Every spawner below therefore comes after all of them in the list.
     AddSystem<IntValueToSpawnCount.Sys>();
     AddSystem<IntValueToKeepGroupCount.Sys>();
     AddSystem<KeepGroupCount.Sys>();
     AddSystem<MaxGroupCount.Sys>();
     AddSystem<SetSpawnCountWhenGroupIsEmpty.Sys>();
     AddSystem<FloatValueLerpPosition.Sys>();
     AddSystem<FloatMoveTowardsValue.Sys>();
     // All character spawners are grouped here, ending with the replace-lying and replace-idle
     // spawners, before group items are taken from transform parents.
     AddSystem<SpawnInstantiatorReference.Sys>();
     AddSystem<SpawnCharacterAtPosition.Sys>();
     AddSystem<SpawnCharactersFromPositionsInRect.Sys>();
     AddSystem<DelayedSwimSpawner.Sys>();
     AddSystem<RagdollCharacterSpawner.Sys>();
     AddSystem<LineCharacterSpawner.Sys>();
     AddSystem<LineCharacterSpawnerFromPositionsList.Sys>();
     AddSystem<SpawnCharacterInRectangle.Sys>();
     AddSystem<FallSlotRefillSpawner.Sys>();
     AddSystem<SpawnCharacterOnStream.Sys>();
     AddSystem<SpawnCharactersFromPositionsAndSpawnCount.Sys>();
     AddSystem<SpawnCharactersFromWrappedPositions.Sys>();
     AddSystem<ReplaceLyingByRagdollSpawner.Sys>();
     AddSystem<CharacterReplaceIdleSpawner.Sys>();
     AddSystem<GroupItemFromTransformParent.Sys>();
     AddSystem<InputSchemeSystem>();
     AddSystem<KinematicRelease.Sys>();
     AddSystem<SpawnSlotActivitySystem>();
     AddSystem<NewClap.Sys>();
     // Rigidbody and 1D physics body groups are built from references and children before the
     // interpolation systems for 1D bodies, 2D springs and line normals run.
     AddSystem<Rigidbody2DGroupFromCharacterReference.Sys>();
     AddSystem<Rigidbody2DGroupFromChildren.Sys>();
     AddSystem<PhysicsBody1DGroupFromChildren.Sys>();
     AddSystem<PhysicsBody1DInterpolation.Sys>();
     AddSystem<InterpolateSpring2DPos.Sys>();
     AddSystem<LineNormalPhysics.InterpolateSys>();
     AddSystem<Direction2DFromTransformUpdateSystem>();
     AddSystem<Velocity2DFromMovementSinceLastFrame.Sys>();
     AddSystem<BaseLineSystems>();
     AddSystem<Fluid1DSizeFromLine.Sys>();
     AddSystem<Fluid1D.InterpolateSys>();
     AddSystem<GraphFluidSwitcher.Sys>();
     AddSystem<LineGraphSelectionInput.Sys>();
     AddSystem<LineGraphGroupTransfer.Sys>();
     AddSystem<Bounds1DState.Sys>();
     AddSystem<ObjectOnLineDisableWhenOutOfBounds.Sys>();
     // Lines are found and the 2D input list is cleared before it is filled from mouse and
     // artificial inputs. Per-line input state is reset before events are copied to lines, and the
     // init-count systems for normal physics and width follow.
     AddSystem<LineSimulation_FindLinesSys>();
     AddSystem<InputList2D.ClearSys>();
     AddSystem<InputList_MouseInput.Sys>();
     AddSystem<InputList_ArtificialInputs.Sys>();
     AddSystem<LineInputState.ResetSys>();
     AddSystem<CopyInputEventsToLines.Sys>();
     AddSystem<LineNormalPhysics.InitCountFromLineSys>();
     AddSystem<LineWidth.InitCountFromLineSys>();
     AddSystem<TestFluidInputNormalPhysicsSys>();
     AddSystem<FluidLineInput.Sys>();
     AddSystem<Fluid1DDebugTextureSystem>();
     AddSystem<LineOpener.SetReferencesSys>();
     // The object-on-line group is cleared before objects add themselves to it, and simulation
     // groups are rebuilt only after that, ahead of the opener systems.
     AddSystem<ObjectOnLineGroup.ClearSys>();
     AddSystem<ObjectOnLine.AddToGroupSys>();
     AddSystem<ObjectOnLineSimulationGroup.UpdateSimulationGroupsSys>();
     AddSystem<SpringTargetToLastCharacter.Sys>();
     AddSystem<LineOpenerInput.Sys>();
     AddSystem<LineOpener.Sys>();
     // Width is built in layers: settings, then a reset, then width from fluid, object bulges,
     // minimum width, smoothing, start offset from graph nodes and noise.
     AddSystem<LineSettings_Width.Sys>();
     AddSystem<LineResetWidthSystem_Update>();
     AddSystem<LineWidthFromFluidSystem>();
     AddSystem<ObjectOnLineBulgeSystem_Update>();
     AddSystem<LineWidthMinWidthSystem_Update>();
     AddSystem<LineWidthSmoothSystem_Update>();
     AddSystem<LineStartOffsetFromGraphNodesSys>();
     AddSystem<LineWidthNoise.Sys>();
     // The normal-offset count is set first. Reset, noise, fluid noise and physics then add to the
     // offsets before they are applied to positions. Tangents are generated from those positions
     // before the bevel mesh.
     AddSystem<LineNormalOffsets.InitCountFromLineSys>();
     AddSystem<LineNormalReset.Sys>();
     AddSystem<LineNormalNoise.Sys>();
     AddSystem<LineNormalNoiseFromFluid.Sys>();
     AddSystem<LineNormalPhysics.AddToOffsetsSys>();
     AddSystem<LineNormalOffsets.ApplyToPosSys>();
     AddSystem<LineTangents.GenerateFromPositionsSys>();
     AddSystem<GenerateLineMeshBevel.Sys>();
     AddSystem<LineWidthFadeIn.Sys>();
     AddSystem<BezierCurve3D.ResetHasChanged>();
     AddSystem<LinePressure.Sys>();
     AddSystem<LineCharacterState.Sys>();
     // The line-related sounds come after line state, and the fluid sound is the last of them.
     AddSystem<LoopingSound.Sys>();
     AddSystem<LinearSound.Sys>();
     AddSystem<Velocity1DSound.Sys>();
     AddSystem<Fluid1DSound.Sys>();
     // The squeeze hole group is built from children and spawned before holes take the next
     // entrant. Content, character animation and audio follow, then blocked, open-holes, leave and
     // hole animation.
     AddSystem<SqueezeHoleGroupFromChildrenSystem_Update>();
     AddSystem<SqueezeHoleGroupSpawner.Sys>();
     AddSystem<SqueezeHoleEnterNextSystem_Update>();
     AddSystem<SqueezeHoleContentUpdateSystem>();
     AddSystem<SqueezeCharacterAnimationSystem_Update>();
     AddSystem<SqueezeAudio.Sys>();
     AddSystem<SqueezeHoleBlockedSystem_Update>();
     AddSystem<SqueezeHoleGroupOpenHolesSystem_Update>();
     AddSystem<SqueezeHoleLeaveSystem_Update>();
     AddSystem<SqueezeHoleAnimationSystem_Update>();
     // Children are collected into a cluster collection and singing toggles members before
     // clusters are generated and diving at their centre runs.
     AddSystem<ChildrenToClusterCollection.Sys>();
     AddSystem<SingToClusterMemberEnabled.Sys>();
     AddSystem<GenerateClustersSystem>();
     AddSystem<DiveAtCenterOfClusterSystem_Update>();
     // Swim characters are initialised before interpolation, plunge and splash sources run. The
     // state is updated before the splash, physics and animation change-state systems, and those
     // come before the generic change-state system. Water surface force precedes the splash
     // update.
     AddSystem<SwimCharacterInitSystem>();
     AddSystem<SwimPhysicsInterpolationSystem_EarlyUpdate>();
     AddSystem<SwimPlungeEffectorSystem>();
     AddSystem<SwimSplashFromMovementSystem_Update>();
     AddSystem<SwimSplashFromSingSystem_Update>();
     AddSystem<SwimCharacterUpdateStateSystem>();
     AddSystem<SwimCharacterChangeStateSplashSystem>();
     AddSystem<SwimCharacterChangeStatePhysicsSystem>();
     AddSystem<SwimCharacterChangeStateAnimationSystem>();
     AddSystem<SwimCharacterChangeStateSystem>();
     AddSystem<WaterSurfaceSplashForceSystem>();
     AddSystem<WaterSurfaceSplashSystem_Update>();
     AddSystem<PlayAnimationOnceAfterEnable.UpdateSys>();
     AddSystem<PlaySoundOnceAfterEnable.UpdateSys>();
     // Hole selection and open-state interpolation precede the precise and ragdoll object states.
     // The dive controller selector comes before direct control, line physics, the controlled
     // character and its animation state.
     AddSystem<SimpleHoleSelector.Sys>();
     AddSystem<SimpleHoleOpenState.InterpolateSys>();
     AddSystem<SimpleHoleObjectStatePrecise.Sys>();
     AddSystem<SimpleHoleObjectStateRagdoll.Sys>();
     AddSystem<DiveCharacterRotationSpring.InterpolateSys>();
     AddSystem<DiveControlledCharacterSelector.UpdateSys>();
     AddSystem<DirectCharacterControlSystem_Update>();
     AddSystem<DiveControlledLinePhysics.Sys>();
     AddSystem<DiveControlledCharacter.Sys>();
     AddSystem<DiveCharacterAnimationState.Sys>();
     AddSystem<AngleFromStreamDir.Sys>();
     // Scene scripts run before the wave actions, and the wave creation action comes ahead of the
     // per-wave clap, falling, swim, sing and move systems.
     AddSystem<UpdateSceneScriptsSystem>();
     AddSystem<Action_CreateWave.Sys>();
     AddSystem<Wave_NewClap.Sys>();
     AddSystem<Wave_Falling.Sys>();
     AddSystem<Wave_SwimState.Sys>();
     AddSystem<Wave_Sing.Sys>();
     AddSystem<Wave_MoveToScaledPosition.Sys>();
     // The talking object updates state, handles requests and then changes state, after the
     // character update-state system and before the talk bubble.
     AddSystem<CharacterFallingInHoleInputAutoRelease.ResetFastLerpSys>();
     AddSystem<FallCharacterStateSystem_Update>();
     AddSystem<FallingCharacterAudio.Sys>();
     AddSystem<SetMissingVoices.Sys>();
     AddSystem<CharacterSystem_UpdateState>();
     AddSystem<TalkingObject.UpdateStateSys>();
     AddSystem<TalkingObject.HandleRequestSys>();
     AddSystem<TalkingObject.ChangeStateSys>();
     AddSystem<UITalkBubble.Sys>();
     AddSystem<Follow.Sys>();
     // UpdateWorldRectangleSystemGroup, itself an UpdateSystemGroup, is added as one entry. Its
     // six systems therefore sit together at this point, followed by the padding group.
     AddSystem<UpdateWorldRectangleSystemGroup>();
     AddSystem<UpdatePaddingSystemGroup>();
     AddSystem<CharacterGroupDestroy.Sys>();
     AddSystem<CharacterGroupWrap.Sys>();
     AddSystem<ConstrainedMassShapeRectVisibilityUpdateSystem>();
     AddSystem<ConstrainedMassShapeCircleVisibilityUpdateSystem>();
     // The bounds container is taken from the parent and set before bounds state is updated.
     // Action results are cleared before the destroy, reset, write, out-of-bounds-time and wrap
     // actions that fill them.
     AddSystem<BoundsStateGetContainerFromParent.UpdateSys>();
     AddSystem<BoundsStateSetContainer.Sys>();
     AddSystem<BoundsStateUpdateSystem>();
     AddSystem<BoundsActionResults.ClearSys>();
     AddSystem<DestroyAtExternalBounds.Sys>();
     AddSystem<BoundsStateForAction.ResetSys>();
     AddSystem<BoundsAction_WriteState.Sys>();
     AddSystem<OutOfBoundsTime.Sys>();
     AddSystem<DestroyOutOfBoundsAfterTime.Sys>();
     AddSystem<WrapAtExternalBounds.Sys>();
     AddSystem<ResetToPositionAtBoundsSystem>();
     AddSystem<KeepGroupCountDestroyWrappedExceedingMaxCount.Sys>();
     // End-reached state is updated before the wrap, destroy and change-group reactions. Its
     // cleanup system is added much later, after the UI group.
     AddSystem<DirectionalCharacterGroupEndReached.UpdateSys>();
     AddSystem<DirectionalCharacterGroupEndReachedWrap.Sys>();
     AddSystem<DirectionalCharacterGroupEndReachedDestroy.Sys>();
     AddSystem<DirectionalCharacterGroupEndReachedChangeGroup.Sys>();
     AddSystem<ResetCountIfFallingInHole.Sys>();
     AddSystem<DestroyedCharactersToInt.Sys>();
     AddSystem<ResetIntIfEndReached.Sys>();
     AddSystem<TurningStreamState.UpdateStateSystem>();
     AddSystem<PushPositionAlongDir.Sys>();
     AddSystem<TransformPos1dOnDirToPos2d.Sys>();
     AddSystem<AngleMagnitudeToPosition2D.Sys>();
     AddSystem<ProjectPos2dOnDirToPos1d.Sys>();
     // Leaving-line objects are detected before being wrapped or destroyed, and the remaining line
     // objects are then transformed and applied to 2D positions.
     AddSystem<LeavingLineObjects.Sys>();
     AddSystem<LeavingLineObjectsWrap.Sys>();
     AddSystem<LeavingLineObjectsDestroy.Sys>();
     AddSystem<ObjectOnLine.TransformSys>();
     AddSystem<ObjectOnLine.TransformApplyToPos2DSys>();
     AddSystem<SetPosition2D.Sys>();
     AddSystem<Position2DFromNthChild.Sys>();
     AddSystem<Position2DFromChildrenCenterOfMass.Sys>();
     AddSystem<AngleFromLine.Sys>();
     AddSystem<ForceBufferForce_ToHoleInputAnglesFromMouse.Sys>();
     AddSystem<BoundsToSlotTracker1D.Sys>();
     AddSystem<SlotTracker1D.Sys>();
     AddSystem<RotateAndScalePositions.Sys>();
     // Conditions are reset and given default values before every Condition_* system runs.
     // Pre-latch, inverter, latch and delay come before GameplayConditionGroupSystem.
     AddSystem<GameplayConditionResetSystem>();
     AddSystem<GameplayConditionDefaultValueSystem>();
     AddSystem<Condition_CompareIntValue.Sys>();
     AddSystem<Condition_CompareFloatValue.Sys>();
     AddSystem<Condition_FromSlotsEmpty.Sys>();
     AddSystem<Condition_FromSlotEmpty.Sys>();
     AddSystem<Condition_AllCharactersAreIdle.Sys>();
     AddSystem<Condition_AllCharactersAreInState.Sys>();
     AddSystem<Condition_AllCharactersOnScreen.Sys>();
     AddSystem<Condition_AnyCharactersOnScreen.Sys>();
     AddSystem<Condition_CharactersOnScreenHaveNoIntent.Sys>();
     AddSystem<Condition_AllCharactersHaveNoIntent.Sys>();
     AddSystem<Condition_SceneFinishedPrewarming.Sys>();
     AddSystem<Condition_ActionIsFinished.Sys>();
     AddSystem<Condition_FinishedState.Sys>();
     AddSystem<Condition_SqueezeIsStuck.Sys>();
     AddSystem<Condition_GeometryShapeIsInside.Sys>();
     AddSystem<Condition_NoInputPressed.Sys>();
     AddSystem<Condition_GroupIsEmpty.Sys>();
     AddSystem<Condition_ChannelIsOpen.Sys>();
     AddSystem<Condition_SpawningFinished.Sys>();
     AddSystem<Condition_SpawnCountZero.Sys>();
     AddSystem<Condition_HoleGroupAllEmpty.Sys>();
     AddSystem<Condition_IntValueChanged.Sys>();
     AddSystem<Condition_FromSwimState.Sys>();
     AddSystem<Condition_GameObjectNotNull.Sys>();
     AddSystem<Condition_SlotTrackerState.Sys>();
     AddSystem<Condition_WaveIsEmpty.Sys>();
     AddSystem<Condition_InputPressed.Sys>();
     AddSystem<Condition_GroupHasRagdoll.Sys>();
     AddSystem<Condition_IsTurningStreamInteractive.Sys>();
     AddSystem<Condition_IsDivingUp.Sys>();
     AddSystem<GameplayConditionGroupPreLatchSystem>();
     AddSystem<BoolValueInverterSystem>();
     AddSystem<BoolValueLatch.Sys>();
     AddSystem<BoolValueDelayed.Sys>();
     AddSystem<GameplayConditionGroupSystem>();
     // This second BoolValueLatch.Sys entry places a latch step after the group system as well as
     // before it. All condition consumers below follow it.
     AddSystem<BoolValueLatch.Sys>();
     AddSystem<GameplayConditionToSound.Sys>();
     AddSystem<GameplayConditionToOpenSlot.Sys>();
     AddSystem<GameplayConditionToAutoFlutsch.Sys>();
     AddSystem<GameplayConditionToVortexDownForce.Sys>();
     AddSystem<GameplayConditionToGameObjectActiveState.Sys>();
     AddSystem<GameplayConditionToComponentEnabledState.Sys>();
     AddSystem<GameplayConditionToPhysicsBody1DFixed.Sys>();
     AddSystem<GameplayConditionToSceneFinished.Sys>();
     AddSystem<GameplayConditionToActionRequest.Sys>();
     AddSystem<GameplayConditionToFloat.Sys>();
     // Float consumers turn values into scene angle, ranges, character radius, timer interval,
     // zoom and rectangle offset, all after the condition-to-float system.
     AddSystem<FloatValueToSceneAngle.Sys>();
     AddSystem<FloatValuesToRange.Sys>();
     AddSystem<RangeToIntValue.Sys>();
     AddSystem<FloatValueToGroupCharacterRadius.Sys>();
     AddSystem<FloatValueToTimeCounterInterval.Sys>();
     AddSystem<FloatValueToZoom.Sys>();
     AddSystem<FloatToRectangleOffset.Sys>();
     AddSystem<SingResetAfterDelay.Sys>();
     AddSystem<Farter.UpdateSys>();
     AddSystem<Singer.UpdateSys>();
     AddSystem<SoundOnCollisionEnter.UpdateSys>();
     AddSystem<SoundOnCollisionStay.UpdateSys>();
     // Destruction is concentrated here: diving reactions, blocked squeeze holes, the
     // end-of-update destroy and animation-finished destroy.
     AddSystem<SwimDivingReactionDestroySystem>();
     AddSystem<SwimDivingReactionAppearRandomlySystem>();
     AddSystem<SqueezeHoleDestroyBlockedSystem_Update>();
     AddSystem<DestroySystem_EndOfUpdate>();
     AddSystem<DestroyWhenAnimationFinishedSystem>();
     AddSystem<SaveOutputAngleFromDirection2D.Sys>();
     AddSystem<SceneFinishedStateSystem_Update>();
     AddSystem<UISystemsGroup>();
     AddSystem<DirectionalCharacterGroupEndReached.CleanupSys>();
     // Grabbable cleanup and grab-state reset come before input handles are destroyed. That
     // mirrors handle creation at the start of the input stage.
     AddSystem<CleanupReleasedGrabbablesSystem>();
     AddSystem<ResetGrabbedStateAfterRelease>();
     AddSystem<InputManagerDestroyHandlesSystem>();
     AddSystem<ObjectActiveStateFromSetting.Sys>();
     // Auto-reset blocking, including blocking while input is active, is set before the auto-reset
     // check runs.
     AddSystem<BlockAutoReset.Sys>();
     AddSystem<AutoResetBlockWhenInputActiveSystem>();
     AddSystem<CheckForAutoResetSys>();
     // Saturated sounds are sorted by distance and filtered before they are played.
     AddSystem<SaturatedSoundPlayer.SortByDistanceSys>();
     AddSystem<SaturatedSoundDistanceFilter.Sys>();
     AddSystem<SaturatedSoundPlayer.PlaySoundsSys>();
     AddSystem<NewClapAudio.Sys>();
     AddSystem<SetAudioMixerSnapshotFromFloatLerp.Sys>();
     AddSystem<InputFeedbackAudio.Sys>();
     AddSystem<AnimationEventToAudio.Sys>();
     // Sprite animation audio, sprite updates and late movement run before animation events are
     // cleared, so the events are cleared only after those consumers.
     AddSystem<SpriteAnimationPlayer_PlayAudioSystem>();
     AddSystem<SpriteAnimationPlayer_UpdateSpritesSystem>();
     AddSystem<SpriteAnimationPlayer_MoveLateUpdateSystem>();
     AddSystem<SpriteAnimationPlayerEvents.ClearSys>();
     // Line and line-end meshes are generated before generated meshes are applied and mesh data is
     // set on mesh filters.
     AddSystem<GenerateLineMeshSystem>();
     AddSystem<GenerateLineEndMeshSystem>();
     AddSystem<GeneratedMeshApplySystem>();
     AddSystem<SetMeshDataToMeshFilterSystem>();
     AddSystem<SpriteMaskSystem>();
     // The sound player counter is reset before sound instances update and sound distances are set
     // and updated.
     AddSystem<SoundPlayerCounterReset>();
     AddSystem<SoundInstanceSystem_LateUpdate>();
     AddSystem<SetSoundDistance.Sys>();
     AddSystem<UpdateSoundDistanceSystem>();
     // The rectangle and circle constraints run here and again after the follow, camera-target and
     // rotation systems below.
     AddSystem<ConstrainByShape.ConstrainByRectangleSystem>();
     AddSystem<ConstrainByShape.ConstrainByCircleSystem>();
     AddSystem<FollowTargetObject.Sys>();
     AddSystem<FollowWithJump.Sys>();
     AddSystem<FollowWithSpring.Sys>();
     AddSystem<IntergrateInLateUpdate.Sys>();
     AddSystem<GameCameraWeightedTarget.Sys>();
     AddSystem<GameCameraWeightedTargetGroup.Sys>();
     AddSystem<Rotation2DToTransformSystem>();
     AddSystem<ConstrainByShape.ConstrainByRectangleSystem>();
     AddSystem<ConstrainByShape.ConstrainByCircleSystem>();
     // Camera position is applied before the zoom spring is reset if needed and then interpolated.
     // The viewport group, rotation and second CameraViewport.Sys entry follow, then slot
     // movement, ids, sorting and camera-following objects.
     AddSystem<ParticleBoundsFromWorldRect.Sys>();
     AddSystem<ApplyPositionToCamera.Sys>();
     AddSystem<CameraZoomSpring.ResetIfNeededSys>();
     AddSystem<CameraZoomSpring.InterpolateSys>();
     AddSystem<UpdateCameraViewportSystemsGroup>();
     AddSystem<CameraRotationFromSceneAngle.Sys>();
     AddSystem<SetCameraRotation.Sys>();
     AddSystem<CameraViewport.Sys>();
     AddSystem<CameraSlotMovementSystem>();
     AddSystem<CameraSlotSlowdownSystem>();
     AddSystem<SlotTrackerCameraMovement.Sys>();
     AddSystem<GameCameraApplyIdSystem>();
     AddSystem<GameCameraSetSortingSystem>();
     AddSystem<FollowCameraReference.Sys>();
     AddSystem<Singer.LateUpdateSys>();
     AddSystem<ProjectedShadow.Sys>();
     AddSystem<ProjectedShadowAnimation.Sys>();
     AddSystem<SimpleHoleTransform.Sys>();
     AddSystem<SimpleHoleMaskMaterials.Sys>();
     AddSystem<HoleSystem_LateUpdateReset>();
     AddSystem<LocationBasedMaterial.Sys>();
     AddSystem<CameraGroupLocation.Sys>();
     AddSystem<BillboardRotation.Sys>();
     // Capture to texture is added before the scene preview applies its render texture.
     AddSystem<GameCameraTextureCapture.Sys>();
     AddSystem<UIScenePreview.ApplyRenderTextureSys>();
     // Button click and enable/disable checks are reset near the end, after all the UI and
     // gameplay systems above.
     AddSystem<ButtonClickState.ResetSys>();
     AddSystem<EnableDisableCheck.ResetSys>();
     // The settings writes mirror the reads at the top, in the same bool, int, string, generic
     // order.
     AddSystem<GameSettingsItemBool.WriteSettingsSys>();
     AddSystem<GameSettingsItemInt.WriteSettingsSys>();
     AddSystem<GameSettingsItemString.WriteSettingsSys>();
     AddSystem<GameSettingsItem.WriteSettingsSys>();
     // Loading and the auto-reset scene load are the last two entries.
     AddSystem<LoadingSystem>();
     AddSystem<AutoResetLoadScene>();
  }
}
