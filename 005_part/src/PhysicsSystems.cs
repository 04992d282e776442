/// <summary>
/// Registers the physics systems in blocks: trigger collectors, 2D rigidbody groups and hole
/// shapes, then a force-buffer chain that reads from particle systems, rigidbody groups and
/// character groups, applies forces and modifiers, integrates, and writes back in reverse order.
/// Two line simulations follow. Each has its own swap, populate and step systems, and both share
/// the create, prepare, mix, apply and cleanup systems, so AddSystem is called twice for those five
/// types. GraphNode.Sys, LineSimulation_FindLinesSys and TriggerColliderOwnerChangeCounter.Sys are
/// also registered in other groups. Later blocks cover 1D bodies, springs, holes and character
/// rigidbody sync.
/// </summary>
public class PhysicsSystems : UpdateSystemGroup
{
    public PhysicsSystems()
    {
        AddSystem<PhysicsBody1DGroup.UpdateGroupsSys>();
        AddSystem<ObjectOnLineSimulationGroup.UpdateSimulationGroupsSys>();
        AddSystem<LineSimulation_FindLinesSys>();
        AddSystem<Spring2DTarget.Sys>();
        AddSystem<SpringStateSimulate2DSys>();
        
        AddSystem<TriggerOverlapCollectorSystem>();
        AddSystem<TriggerColliderOwnerCollector.Sys>();
        AddSystem<TriggerColliderOwnerChangeCollector.Sys>();
        AddSystem<TriggerColliderOwnerChangeCounter.Sys>();
        AddSystem<TriggerColliderOwnerChangeCounterToIntValue.Sys>();

        AddSystem<Rigidbody2DGroupFromCharacterReference.Sys>();
        AddSystem<Rigidbody2DGroupFromChildren.Sys>();
        AddSystem<Rigidbody2DGroupFromCharacterGroup.Sys>();
        AddSystem<Effector2DSystem>();

        AddSystem<CircleGroupShapeSystem_EarlyPhysicsUpdate>();
        AddSystem<CircleGroupShapeSystem_PhysicsUpdate>();
        AddSystem<RectGroupShapeSystem_PhysicsUpdate>();
        AddSystem<CharacterFallingInHole.PhysicsSys>();
        AddSystem<CharacterSetPhysicsLayerForGroup.Sys>();
        AddSystem<FallInHoleEnabled.Sys>();
        AddSystem<SetConstraints.Sys>();
        AddSystem<SetKinematic.Sys>();
        AddSystem<SetRadius.Sys>();
        AddSystem<HoleSystem_PhysicsUpdate>();
        AddSystem<HoleRunTrigger_System>();

        AddSystem<ForceBufferForce_ToHoleInputVelocities.Sys>();
        AddSystem<SetStreamForceFadeDistFromGroupDistance.Sys>();
        AddSystem<HoleOpenToPointEffectorForce.Sys>();
        AddSystem<HoleOpenToHoleEffector.Sys>();


        AddSystem<ParticleSystemReadStateSystem>();
        AddSystem<ForceBuffer_ReadFromParticleSystem>();
        AddSystem<ForceBuffer_ReadFromRigidbody2dGroup>();
        AddSystem<ForceBuffer_ReadFromCharacterGroup>();
        AddSystem<ForceBufferConditionData_InitSystem>();
        AddSystem<ForceBufferConditionIsIdle.Sys>();
        AddSystem<ForceBufferForce_PushSystem>();
        AddSystem<ForceBufferForce_PerlinNoiseSystem>();
        AddSystem<ForceBufferForce_RandomSystem>();
        AddSystem<ForceBufferForce_FlockingSystem>();
        AddSystem<ForceBufferForce_DirectionSystem>();
        AddSystem<ForceBufferForce_ToTargetFadedSystem>();
        AddSystem<ForceBufferForce_ToTargetSimpleSystem>();
        AddSystem<ForceBufferForce_TangentSystem>();
        AddSystem<ForceBufferForce_ToCenterOfClusterSystem>();
        AddSystem<ForceBufferForce_ToHole.Sys>();
        AddSystem<ForceBufferForce_SurfaceTension.Sys>();
        AddSystem<ForceBufferForce_DirectionFaded.Sys>();
        AddSystem<ForceBufferForce_DirectionFromPoint.Sys>();
        AddSystem<ForceBufferForce_DirectionalInput.Sys>();
        AddSystem<ForceBufferForce_ToTargetIfConditionIsMet.Sys>();
        AddSystem<ForceBufferForce_Stream.Sys>();
        AddSystem<ForceBufferForce_KeepOnScreen.Sys>();
        AddSystem<ForceBufferForce_KeepOnScreenSeparateAxis.Sys>();
        AddSystem<ForceBufferForce_Line.Sys>();
        AddSystem<FallInHoleEnabledFromForce.Sys>();
        AddSystem<ForceBufferResetForceOfNotSinging.Sys>();
        AddSystem<ForceBufferResetIfClose.Sys>();
        AddSystem<ForceBufferFadeInOnDirection.Sys>();
        AddSystem<ForceBufferFadeInOnDirectionAbs.Sys>();
        AddSystem<ForceBufferMultiply.Sys>();
        AddSystem<ForceBufferMultiplyPerObject.Sys>();
        AddSystem<ForceBuffer_ShowDebugSystem>();
        AddSystem<ForceBuffer_Integrate.Sys>();
        AddSystem<ForceBufferConditionData_CleanupSystem>();

        AddSystem<ForceBuffer_WriteToCharacterGroup>(); 
        AddSystem<ForceBuffer_WriteToRigidbody2dGroup>();
        AddSystem<ForceBuffer_WriteToParticleSystem>();
        AddSystem<ParticleSystemWriteStateSystem>();
        
        AddSystem<HoleEffector2DSystem>();
        AddSystem<ParticleVortexForceSystem>();
        AddSystem<RepelEffectorSystem_PhysicsUpdate>();

        AddSystem<SwimCharacterDownForceSystem>();

        AddSystem<SqueezePressure.SysReadFromJoint>();
        AddSystem<SqueezeHoleGroupPressure.Sys>();
        AddSystem<SqueezePressure.SysWriteToJoint>();

        AddSystem<FluidPressureWaves.Sys>();
        AddSystem<FluidPressureWavesOld.Sys>();
        AddSystem<FluidPressureWavesSynchronized.Sys>();

        AddSystem<GraphNode.Sys>();
        AddSystem<Fluid1DFillLostPressureSys>();

        AddSystem<Fluid1DSimulationGroup_SwapBuffersSys>();
        AddSystem<Fluid1DSimulationGroup_PopulateSimulationData>();
        AddSystem<LineSimulation_CreateSimulationGroupsSystem>();
        AddSystem<LineSimulation_PrepareSimulationBuffersSys>();
        AddSystem<Fluid1DSimulationGroup_SimulateStepSystem>();
        AddSystem<LineSimulation_MixSiblingsSystem>();
        AddSystem<LineSimulation_ApplySimulationsSystem>();
        AddSystem<LineSimulation_CleanupSys>();
        
        AddSystem<LineNormalPhysics.SwapBuffersSys>();
        AddSystem<LineNormalPhysics.PopulateSimulationData>();
        AddSystem<LineSimulation_CreateSimulationGroupsSystem>();
        AddSystem<LineSimulation_PrepareSimulationBuffersSys>();
        AddSystem<LineNormalPhysics.PhysicsStepSys>();
        AddSystem<LineSimulation_MixSiblingsSystem>();
        AddSystem<LineSimulation_ApplySimulationsSystem>();
        AddSystem<LineSimulation_CleanupSys>();
        
        
        
        AddSystem<Physics1DFrictionSystem_FixedUpdate>();
        AddSystem<Physics1DConstantForceSystem_FixedUpdate>();
        AddSystem<PhysicsSpring1D.Sys>();
        AddSystem<GetFluidCellAtPosSystem>();
        AddSystem<PhysicsBody1DGroupFromChildren.Sys>();
        

        AddSystem<ForceBuffer1D.StateToNativeSystem>();
        AddSystem<ForceBuffer1DForce_FluidForce.Sys>();
        AddSystem<ForceBuffer1DForce_LinePush.Sys>();
        AddSystem<ForceBuffer1DForce_ForceToTargetSpeed.Sys>();
        AddSystem<ForceBuffer1DForce_ConstantForce.Sys>();
        AddSystem<ForceBuffer1D.NativeToStateSystem>();

        AddSystem<PhysicsCollider1D.Sys>();
        AddSystem<Physics1DIntegrateSystem_LateFixedUpdate>();

        AddSystem<CameraZoomSpring.ResetIfNeededSys>();
        AddSystem<CameraZoomSpring.SimulateSys>();

        AddSystem<SwimPhysicsSystem_FixedUpdate>();
        AddSystem<Rigidbody2DClampMaxSpeed.Sys>();
        AddSystem<DiveCharacterMovementTarget.Sys>();
        AddSystem<DiveCharacterSlowdownForce.Sys>();
        AddSystem<DiveCharacterRotationSpring.PhysicsSys>();
        AddSystem<Spring1DComponent.PhysicsSys>();

        AddSystem<SimpleHoleOpenToVortexStrength.Sys>();
        AddSystem<SimpleHoleOpenToParticleSystemEmission.Sys>();
        AddSystem<SimpleHoleContents.Sys>();
        AddSystem<SimpleHoleCollider.Sys>();
        AddSystem<SimpleHoleOpenIfObjectsAreNear.Sys>();
        AddSystem<SimpleHoleTakeOverContents.Sys>();
        AddSystem<SimpleHoleDestroyContents.Sys>();

        AddSystem<SpringToTargetPositionSystem_LateFrameTick>();

        AddSystem<ConstrainedMassShapeRectPhysicsSystem>();
        AddSystem<ConstrainedMassShapeCirclePhysicsSystem>();
        AddSystem<CharacterPhysicsObjectSyncFromRigidbodySystem>();
        AddSystem<CharacterPhysicsTargetForceSystem>();
        AddSystem<CharacterPhysicsRigidbodyStateSystem>();
        AddSystem<CharacterPhysicsObjectSyncToRigidbodySystem>();
        AddSystem<Physics2DSimulateSystem>();

        AddSystem<Velocity2DFromPhysicsSystem>();

    }
    
}
