/*
 * Runs physics ahead of time: converts a prewarm duration into a tick count using the step length
 * of the chosen update mode, then repeats the matching preparation system, the physics systems and
 * the late physics systems that many times.
 */
using UnityEngine;


internal static class PhysicsUtils
{
    public static void SimulatePhysics(PhysicsUpdateFrequency physicsUpdateUpdateFrequency, float physicsPrewarmTime)
    {
        IUpdatableSystem prepareFixedUpdateSystem = null;
        int tickCount = 0;

        // Any other enum value leaves tickCount at 0, so the loop below does not run.
        switch (physicsUpdateUpdateFrequency)
        {
            case PhysicsUpdateFrequency.FixedUpdate:
                tickCount = Mathf.RoundToInt(physicsPrewarmTime / Time.fixedDeltaTime);
                prepareFixedUpdateSystem = SystemsPool.active.GetOrCreateSystem<PrepareFixedUpdateSystem>();
                break;
            case PhysicsUpdateFrequency.FrameTick:
                tickCount = Mathf.RoundToInt(physicsPrewarmTime / FirstInstance<FrameTickManager>.Object.tickDeltaTime);
                prepareFixedUpdateSystem = SystemsPool.active.GetOrCreateSystem<PrepareFrameTickPhysicsSystem>();
                break;
        }

        // Caps the work at 1000 ticks; with a 0.02 step, a prewarm of 25 seconds gives 1250, which
        // is cut to 1000 with a warning.
        if (tickCount > 1000)
        {
            Debug.LogWarning($"tick count is very high: {tickCount}");
            tickCount = 1000;
        }

        for (var i = 0; i < tickCount; i++)
        {
            prepareFixedUpdateSystem.OnUpdate();
            SystemsPool.active.GetOrCreateSystem<PhysicsSystems>().OnUpdate();
            SystemsPool.active.GetOrCreateSystem<LatePhysicsSystems>().OnUpdate();
        }
    }
}
