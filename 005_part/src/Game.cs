/*
 * Builds the global system pool when enabled, in edit mode as well, and takes it down in reverse
 * order on disable. The pool must be set before any group is created, and GameUpdate reads it
 * every frame.
 */
using UnityEngine;
using UnityEngine.Experimental.LowLevel;
using UnityEngine.Experimental.PlayerLoop;
using PlayerLoop = UnityEngine.Experimental.LowLevel.PlayerLoop;
// ReSharper disable UnusedType.Local

[ExecuteInEditMode]
public class Game : MonoBehaviour
{ 
    void OnEnable()
    {
        SystemsPool.active = new SystemsPool();
        
        // Init runs once per enable; the event and reactive groups are only created here and not
        // updated.
        SystemsPool.active.GetOrCreateSystem<InitSystemGroup>()   .OnUpdate();
        SystemsPool.active.GetOrCreateSystem<EventSystemGroup>();
        SystemsPool.active.GetOrCreateSystem<ReactiveSystems>();

        var playerLoopSystem = 
            PlayerLoopUtils.InsertInGroup<FixedUpdate>(PlayerLoop.GetDefaultPlayerLoop(), 
                SystemsPool.active.GetOrCreateSystem<FixedUpdateSystems>());
        // The second insert starts from the loop the first one returned, so both fixed-update
        // groups are kept, with the late group placed after.
        playerLoopSystem = 
            PlayerLoopUtils.InsertInGroup<FixedUpdate>(playerLoopSystem,
                SystemsPool.active.GetOrCreateSystem<LateFixedUpdateSystems>(),
                PlayerLoopUtils.InsertMode.after);
        PlayerLoop.SetPlayerLoop(playerLoopSystem);

        // OnDisable clears this list, so each enable starts from an empty list and no type is
        // listed twice.
        RootSystems.rootSystemTypes.Add(typeof(InitSystemGroup));
        RootSystems.rootSystemTypes.Add(typeof(BeforeLoadSystemsGroup));
        RootSystems.rootSystemTypes.Add(typeof(EventSystemGroup));
        RootSystems.rootSystemTypes.Add(typeof(ReactiveSystems));
        RootSystems.rootSystemTypes.Add(typeof(PhysicsSystems));
        RootSystems.rootSystemTypes.Add(typeof(LatePhysicsSystems));
        RootSystems.rootSystemTypes.Add(typeof(UpdateSystems));
        RootSystems.rootSystemTypes.Add(typeof(EnterSceneSystems));
        RootSystems.rootSystemTypes.Add(typeof(LeaveSceneSystems));

    }

    void OnDisable()
    {
        // The default loop is restored first, which removes the fixed-update groups from the loop
        // before they are destroyed.
        PlayerLoop.SetPlayerLoop(PlayerLoop.GetDefaultPlayerLoop());
        RootSystems.rootSystemTypes.Clear();
        SystemsPool.active.DestroyAllSystems();
        SystemsPool.active = null;
    }
}
