/*
 * Moves a GameSceneGroup between scenes and prepares scenes before they are shown.
 * LeaveCurrentScene saves and resets the current scene, destroys every child of the SplashManager
 * container, runs the leave systems and deactivates the scene. EnterNextScene makes nextScene
 * current, restores its state between the before and after restore groups, activates it and runs
 * the enter systems. SetupCoroutine restores a scene the same way and runs its setup systems. It
 * can prewarm physics and update systems at a fixed capture framerate, then saves, resets and
 * hides the scene again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class GameSceneGroupUtils
{
    /// <summary>
    /// Gates only the prewarm log lines; the other logs here follow GameSceneUtils.debug.
    /// </summary>
    static bool debug = false;
    /// <summary>
    /// Static buffer that every prewarm reuses for its character search instead of allocating a new
    /// list.
    /// </summary>
    static List<Character> tempPrewarmCharacters = new List<Character>();
    
    /// <summary>
    /// With no current scene, only the final assignment runs.
    /// </summary>
    public static void LeaveCurrentScene(GameSceneGroup obj)
    {
        if (obj.currentScene != null)
        {
            if (GameSceneUtils.debug)
                Debug.Log($"← {obj.currentScene}".Colored(Color.yellow));

            GameSceneUtils.SaveStateAndReset(obj.currentScene.gameObject);

            // destroy all runtime instances.
            var container = FirstInstance<SplashManager>.Object.container.transform;
            // Walks children from last to first, so the loop stays correct whether or not
            // destroying a child removes it from the container at once.
            for (var i = container.childCount - 1; i >= 0; i--)
                InstantiatorUtils.Destroy(container.GetChild(i).gameObject);
            
            // shut down the scene
            SystemsPool.active.GetOrCreateSystem<LeaveSceneSystems>().OnUpdate();
            
            // The scene is deactivated only after the leave systems have run.
            obj.currentScene.gameObject.SetActive(false);
        }
        
        // Cleared in both branches, so afterwards the group never has a current scene.
        obj.currentScene = null;
    }
    
    /// <summary>
    /// Runs as a coroutine once per scene; a scene whose state is not RestoringState makes it
    /// throw, so a second start is rejected.
    /// </summary>
    public static IEnumerator SetupCoroutine(GameScene scene)
    {
        if (scene.setupState != SceneSetupState.RestoringState) 
        {
            throw new UnityException($"Scene setup was already started. State = {scene.setupState}");
        }

        GameSceneUtils.Init(scene.gameObject);
        
        // prepares the scene by loading it's initial state.
        SystemsPool.active.GetOrCreateSystem<BeforeSceneRestoreSystemGroup>().OnUpdate();
        // The scene's load handlers run between the before and after restore groups, the same
        // order EnterNextScene uses.
        scene.gameObject.GetComponent<GameScene>().loadSceneStateHandlers.Call();
        SystemsPool.active.GetOrCreateSystem<AfterSceneRestoreSystemGroup>().OnUpdate();
        
        // Activated before the setup systems run and kept active through any prewarm, until the
        // final SetActive(false).
        scene.gameObject.SetActive(true);
        scene.setupState = SceneSetupState.SettingUp;
        if (GameSceneUtils.debug)
            Debug.Log($"'{scene}' -> Starting scene setup...".Colored(Color.white));
        
        SystemsPool.active.GetOrCreateSystem<SetupSceneSystems>().OnUpdate();

        // use the time before scene renders to prewarm
        var prewarm = scene.gameObject.GetComponent<PrewarmSettings>();
        // Without an enabled PrewarmSettings the coroutine never yields, so it finishes in its
        // first step.
        if (prewarm && prewarm.enabled)
        {
            // Fixes the game clock at the tick manager's fps for the prewarm; it is set back to 0
            // when this block ends.
            Time.captureFramerate = FirstInstance<FrameTickManager>.Object.fps;

            // allow monobehaviour's to awake and start first
            yield return null;

            // run physics
            if (prewarm.physicsPrewarmTime > 0.0001f)
            {
                if (debug)
                    Debug.Log($"'{prewarm.gameObject}' -> Prewarm physics for {prewarm.physicsPrewarmTime}s...");
                
                PhysicsUtils.SimulatePhysics(FirstInstance<PhysicsManager>.Object.physicsUpdateUpdateFrequency,
                    prewarm.physicsPrewarmTime);
                
                // Fills the shared list with every Character under the PrewarmSettings object,
                // inactive ones included.
                prewarm.GetComponentsInChildren(true, tempPrewarmCharacters);
                
                for (var i = 0; i < tempPrewarmCharacters.Count; i++)
                {
                    var character = tempPrewarmCharacters[i];
                    var pos = tempPrewarmCharacters[i].physicsPosition;
                    // After the simulated physics, each character's rigidbody state is reset at
                    // its current physicsPosition.
                    CharacterPhysicsRigidbodyStateUtils.ResetPosition(
                        character.physicsRigidbodyState, character.outOfScreen, character.inputObjectState, pos);

                    // Characters not already idle are switched to CharacterStateIdle, with
                    // ChangeStateNow called right after setting the state.
                    if (!(tempPrewarmCharacters[i].animationFsm.currentState is CharacterStateIdle))
                    {
                        var fsm = tempPrewarmCharacters[i].animationFsm;
                        fsm.SetStateByType<CharacterStateIdle>();
                        ComponentFSM.ChangeStateNow(fsm);
                    }
                }
            }
            
            // run systems
            if (prewarm.prewarmTime > 0.0001f)
            {
                if (debug)
                    Debug.Log($"'{prewarm.gameObject}' -> Prewarm for {prewarm.prewarmTime}s ...");

                // updateEveryFrame stays true only while the tick loop runs.
                FirstInstance<FrameTickManager>.Object.updateEveryFrame = true;
                // Ticks are prewarmTime divided by tickDeltaTime, rounded; 2 s at 0.02 s gives 100
                // ticks, each running prepare, physics, late physics and update systems in that
                // order.
                var ticks = Mathf.RoundToInt(prewarm.prewarmTime /
                                             FirstInstance<FrameTickManager>.Object.tickDeltaTime);
                for (var i = 0; i < ticks; i++)
                {
                    SystemsPool.active.GetOrCreateSystem<PrepareFixedUpdateSystem>().OnUpdate();
                    SystemsPool.active.GetOrCreateSystem<PhysicsSystems>().OnUpdate();
                    SystemsPool.active.GetOrCreateSystem<LatePhysicsSystems>().OnUpdate();
                    SystemsPool.active.GetOrCreateSystem<UpdateSystems>().OnUpdate();
                }
                FirstInstance<FrameTickManager>.Object.updateEveryFrame = false;
            }

            Time.captureFramerate = 0;
        }

        // The state becomes SetupFinished before the scene is saved, reset and hidden.
        scene.setupState = SceneSetupState.SetupFinished;

        GameSceneUtils.SaveStateAndReset(scene.gameObject);
        scene.gameObject.SetActive(false);
    }

    /// <summary>
    /// Replaces currentScene without leaving it; a null nextScene leaves the group with no current
    /// scene, and nextScene is always cleared.
    /// </summary>
    public static void EnterNextScene(GameSceneGroup obj)
    {
        obj.currentScene = obj.nextScene;

        if (obj.currentScene != null)
        {
            if (GameSceneUtils.debug)
                Debug.Log($"→ {obj.currentScene}".Colored(Color.green));
            
            GameSceneUtils.Init(obj.currentScene.gameObject);
            
            SystemsPool.active.GetOrCreateSystem<BeforeSceneRestoreSystemGroup>().OnUpdate();
            obj.currentScene.gameObject.GetComponent<GameScene>().loadSceneStateHandlers.Call();
            SystemsPool.active.GetOrCreateSystem<AfterSceneRestoreSystemGroup>().OnUpdate();

            obj.currentScene.gameObject.SetActive(true);
            SystemsPool.active.GetOrCreateSystem<EnterSceneSystems>().OnUpdate();
        }
        
        obj.nextScene = null;
    }
}
