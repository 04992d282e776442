/*
 * Gates the physics pipeline on the update frequency chosen on the first PhysicsManager. In
 * FixedUpdate mode, FixedUpdateSystems runs the fixed-step preparation and PhysicsSystems, and
 * LateFixedUpdateSystems runs LatePhysicsSystems. In FrameTick mode, FrameTickPhysicsSystems runs
 * preparation, PhysicsSystems and LatePhysicsSystems together, but only on frames the
 * FrameTickManager marks as ticks. With no PhysicsManager present, none of these groups run their
 * systems.
 */
using UnityEngine;

public class FixedUpdateSystems : UpdateSystemGroup
{
    public FixedUpdateSystems()
    {
        AddSystem<PrepareFixedUpdateSystem>();
        AddSystem<PhysicsSystems>();
    }

    public override void OnUpdate()
    {
        var physicsManager = FirstInstance<PhysicsManager>.Object;
        // Returning before base.OnUpdate skips every child system, so only the group whose mode
        // matches does any stepping.
        if (physicsManager == null || physicsManager.physicsUpdateUpdateFrequency != PhysicsUpdateFrequency.FixedUpdate)
        {
            return;
        }
        
        base.OnUpdate();
    }
}

public class LateFixedUpdateSystems : UpdateSystemGroup
{
    public LateFixedUpdateSystems()
    {
        AddSystem<LatePhysicsSystems>();
    }

    public override void OnUpdate()
    {
        var physicsManager = FirstInstance<PhysicsManager>.Object;
        if (physicsManager == null || physicsManager.physicsUpdateUpdateFrequency != PhysicsUpdateFrequency.FixedUpdate)
        {
            return;
        }
        
        base.OnUpdate();
    }
}

public class FrameTickPhysicsSystems : UpdateSystemGroup
{
    public FrameTickPhysicsSystems()
    {
        AddSystem<PrepareFrameTickPhysicsSystem>();
        AddSystem<PhysicsSystems>();
        AddSystem<LatePhysicsSystems>();
    }

    public override void OnUpdate()
    {
        var physicsManager = FirstInstance<PhysicsManager>.Object;
        if (physicsManager == null || physicsManager.physicsUpdateUpdateFrequency != PhysicsUpdateFrequency.FrameTick)
        {
            return;
        }
        
        var tickManager = FirstInstance<FrameTickManager>.Object;
        // Non-tick frames run nothing, so one physics step of tickDeltaTime happens per tick.
        if (!tickManager || !tickManager.isTick)
        {
            return;
        }
        
        base.OnUpdate();
    }
}
