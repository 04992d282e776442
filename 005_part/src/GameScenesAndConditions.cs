/*
 * Evaluates scene conditions, resets and restores global game state around scene restores, and
 * sequences the scenes of a group. Each Condition_ system tests one thing in the world and ANDs
 * the result into the BoolValue on its own object, so several conditions on that object combine
 * into one verdict. The BeforeSceneRestore group puts zoom, camera, cursor, audio, input, physics
 * and tick state back to defaults. Scene-state handlers gathered from a GameScene hierarchy can
 * then override some of those defaults on load, and the AfterSceneRestore group recomputes values
 * that depend on them. GameSceneGroup turns a scene's cut request into leaving the current scene
 * and entering the next, and loads another Unity scene when none remains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Playables;
using Playables.Bezier;

/// <summary>
/// Because the check uses &amp;=, a condition can only clear BoolValue.isTrue, never set it; the
/// same holds for every Condition_ system below. Unity's overloaded != also treats a destroyed
/// object as null here.
/// </summary>
public class Condition_GameObjectNotNull : AutoSystemData<Condition_GameObjectNotNull>
{
    public GameObject targetObject;

    public class Sys : SimpleSystem<Condition_GameObjectNotNull>
    {
        protected override void OnUpdateInstance(Condition_GameObjectNotNull obj)
        {
            obj.GetComponent<BoolValue>().isTrue &= obj.targetObject != null;
        }
    }
}
public class Condition_GeometryShapeIsInside : AutoSystemData<Condition_GeometryShapeIsInside>
{
    public GameObject targetObject;

    public class Sys : SimpleSystem<Condition_GeometryShapeIsInside>
    {
        protected override void OnUpdateInstance(Condition_GeometryShapeIsInside obj)
        {
			var state = obj.GetComponent<BoolValue>();
			// targetObject must carry a GeometryShapeState; isInside is read as stored, not
			// recomputed here.
			var geometryState = obj.targetObject.GetComponent<GeometryShapeState>();
			state.isTrue &= geometryState.isInside;
        }
    }
}
public class Condition_GroupHasRagdoll : AutoSystemData<Condition_GroupHasRagdoll>
{
    public GameObject groupObject;

    public class Sys : SimpleSystem<Condition_GroupHasRagdoll>
    {
        protected override void OnUpdateInstance(Condition_GroupHasRagdoll obj)
        {
			var state = obj.GetComponent<BoolValue>();
            bool hasRagdoll = false;
            // Only direct children are searched, so a GrabbableGroup deeper in the hierarchy does
            // not count. The loop stops at the first match, and a group with no children leaves
            // hasRagdoll false.
            for (int i = 0; i < obj.groupObject.transform.childCount; i++)
            {
                if (obj.groupObject.transform.GetChild(i).GetComponent<GrabbableGroup>()) {
                    hasRagdoll = true;
                    break;
                }
            }
            state.isTrue &= hasRagdoll;
        }
    }
}
public class Condition_GroupIsEmpty : AutoSystemData<Condition_GroupIsEmpty>
{
    public GameObject group;

    public class Sys : SimpleSystem<Condition_GroupIsEmpty>
    {
        protected override void OnUpdateInstance(Condition_GroupIsEmpty obj)
        {
            // A missing or destroyed group counts as empty, and the short-circuit keeps transform
            // from being read in that case.
            obj.GetComponent<BoolValue>().isTrue &= !obj.group || obj.group.transform.childCount == 0;
        }
    }
}
public class Condition_HoleGroupAllEmpty : AutoSystemData<Condition_HoleGroupAllEmpty>
{
    public GameObject groupObject;

    public class Sys : SimpleSystem<Condition_HoleGroupAllEmpty>
    {
        protected override void OnUpdateInstance(Condition_HoleGroupAllEmpty obj)
        {
			var state = obj.GetComponent<BoolValue>();
			// All returns true for an empty holes list. A hole counts as empty only when its Slot
			// holds no content and no character is waiting in nextCharacter.
			var allEmpty = obj.groupObject.GetComponent<SqueezeHoleGroup>().holes.All(
                hole => hole.GetComponent<Slot>().content == null && hole.nextCharacter == null
            );
			state.isTrue &= allEmpty;
        }
    }
}
public class Condition_InputPressed : AutoSystemData<Condition_InputPressed>
{
    public bool requireObject = true;

    public class Sys : SimpleSystem<Condition_InputPressed>
    {
        protected override void OnUpdateInstance(Condition_InputPressed obj)
        {
            bool anyIsPressed = false;
            // With requireObject set, a pressed handle counts only if its selection state has a
            // current pointer object, and the first such handle ends the loop. Without it, any
            // pressed handle sets the flag and the loop keeps going without changing the result.
            foreach (var handlePair in FirstInstance<InputManager>.Object.inputHandles)
            {
                var inputHandle = handlePair.Value;
                
                if (inputHandle.GetComponent<InputHandlePressedState>().IsPointerPressed)
                {
                    if (obj.requireObject) {
                        if (!inputHandle.GetComponent<InputHandleSelectionState>().currentPointerObj) continue;
                        anyIsPressed = true; 
                        break;
                    } 

                    anyIsPressed = true;
                }
            };

            obj.GetComponent<BoolValue>().isTrue &= anyIsPressed;
        }
    }
}
public class Condition_IntValueChanged : AutoSystemData<Condition_IntValueChanged>
{
    public GameObject sourceObject;
    /// <summary>
    /// Holds the previous IntValue and starts at 0, so a source that is 0 on the first update reads
    /// as unchanged.
    /// </summary>
    internal int lastCount;
    public class Sys : SimpleSystem<Condition_IntValueChanged>
    {
        protected override void OnUpdateInstance(Condition_IntValueChanged obj)
        {
            var condState = obj.GetComponent<BoolValue>();
            var evtState = obj.sourceObject.GetComponent<IntValue>();
            // The comparison must happen before lastCount is overwritten. Example: the value goes
            // from 3 to 5, so 5 != 3 leaves isTrue as it was and lastCount becomes 5; on the next
            // update an unchanged 5 clears the condition.
            condState.isTrue &= evtState.value != obj.lastCount;
            obj.lastCount = evtState.value;
        }
    }
}
public class Condition_NoInputPressed : AutoSystemData<Condition_NoInputPressed>
{
    public class Sys : SimpleSystem<Condition_NoInputPressed>
    {
        protected override void OnUpdateInstance(Condition_NoInputPressed obj)
        {
            // Reads the manager-wide IsPointerPressed rather than walking the handles as
            // Condition_InputPressed does.
            obj.GetComponent<BoolValue>().isTrue &= !FirstInstance<InputManager>.Object.IsPointerPressed;
        }
    }
}
public class Condition_SceneFinishedPrewarming : AutoSystemData<Condition_SceneFinishedPrewarming>
{
    public class Sys : SimpleSystem<Condition_SceneFinishedPrewarming>
    {
        protected override void OnUpdateInstance(Condition_SceneFinishedPrewarming obj)
        {
			var state = obj.GetComponent<BoolValue>();
			// The scene is reached through a GameSceneReference on this same object, so this
			// condition needs that component beside it.
			var scene = obj.GetComponent<GameSceneReference>().sceneObject.GetComponent<GameScene>();
			state.isTrue &= scene.setupState == SceneSetupState.SetupFinished;
        }
    }
}
public class Condition_SlotTrackerState : AutoSystemData<Condition_SlotTrackerState>
{
    public GameObject slotTrackerObject;
    /// <summary>
    /// These are the pair to match against the tracker; the defaults -2 and -1 match only when the
    /// tracker holds exactly those values.
    /// </summary>
    public int lastSlot = -2;
    public int currSlot = -1;

    public class Sys : SimpleSystem<Condition_SlotTrackerState>
    {
        protected override void OnUpdateInstance(Condition_SlotTrackerState obj)
        {
            var slotTracker = obj.slotTrackerObject.GetComponent<SlotTracker1D>();
            var condState = obj.GetComponent<BoolValue>();
            // Both slots must match together, so the condition tests one specific move from
            // lastSlot to currSlot, not just the current slot.
            bool isEqual = (
                slotTracker.lastSlot == obj.lastSlot && 
                slotTracker.currSlot == obj.currSlot
            );
            condState.isTrue &= isEqual;
        }
    }
}
public class Condition_SpawnCountZero : AutoSystemData<Condition_SpawnCountZero>
{
    public GameObject groupObject;

    public class Sys : SimpleSystem<Condition_SpawnCountZero>
    {
        protected override void OnUpdateInstance(Condition_SpawnCountZero obj)
        {
			var state = obj.GetComponent<BoolValue>();
			var count = obj.groupObject.GetComponent<SpawnCount>();
			// SpawnCount.count is read as stored, and the condition holds only at exactly zero.
			state.isTrue &= count.count == 0;
        }
    }
}
public class Condition_SpawningFinished : AutoSystemData<Condition_SpawningFinished>
{
    public GameObject spawnerObject;

    public class Sys : SimpleSystem<Condition_SpawningFinished>
    {
        protected override void OnUpdateInstance(Condition_SpawningFinished obj)
        {
			var state = obj.GetComponent<BoolValue>();
			var spawner = obj.spawnerObject.GetComponent<SpawnCount>();
			// Holds only when the SpawnCount on spawnerObject has reached exactly zero.
			state.isTrue &= spawner.count == 0;
        }
    }
}
public class Condition_SqueezeIsStuck : AutoSystemData<Condition_SqueezeIsStuck>
{
    public GameObject holeObject;

    public class Sys : SimpleSystem<Condition_SqueezeIsStuck>
    {
        protected override void OnUpdateInstance(Condition_SqueezeIsStuck obj)
        {
			var state = obj.GetComponent<BoolValue>();

			var hole = obj.holeObject.GetComponent<SqueezeHole>();
			// Only the stored characterIsStuck flag of the hole's SqueezeHole is read.
			state.isTrue &= hole.characterIsStuck;
        }
    }
}
public class Condition_WaveIsEmpty : AutoSystemData<Condition_WaveIsEmpty>
{
    public GameObject waveObject;

    public class Sys : SimpleSystem<Condition_WaveIsEmpty>
    {
        protected override void OnUpdateInstance(Condition_WaveIsEmpty obj)
        {
            var cond = obj.GetComponent<BoolValue>();
            var wave = obj.waveObject.GetComponent<WaveComponent>();
            // Empty means the wave's actionWaveData collection has no entries left.
            cond.isTrue &= wave.actionWaveData.Count == 0;
        }
    }
}
/// <summary>
/// Counts the singing children of a group and writes the scaled count into its own IntValue,
/// overwriting it each update rather than ANDing as the conditions do.
/// </summary>
public class SingCountToInt : AutoSystemData<SingCountToInt>
{
    public GameObject groupObject;
    public bool onlyCountOnScreen;
    public float multiply = 1;

    public class Sys : SimpleSystem<SingCountToInt>
    {
        protected override void OnUpdateInstance(SingCountToInt obj)
        {
            var intValue = obj.GetComponent<IntValue>();
            int singingCount = 0;
            // Only direct children with a Singer are counted. When onlyCountOnScreen is set, each
            // such child also needs a BoundsState, and children whose state isOut are skipped;
            // when it is not set, the short-circuit never looks BoundsState up.
            for (int i = 0; i < obj.groupObject.transform.childCount; i++)
            {
                var child = obj.groupObject.transform.GetChild(i);
                var singer = child.GetComponent<Singer>();
                if (singer) {
                    if (!(obj.onlyCountOnScreen && child.GetComponent<BoundsState>().state.isOut)) {
                        if (singer.isSinging) singingCount++;
                    }
                }
            }

            // Example: 4 singers with multiply 0.6 give 2.4, which rounds to 2; Mathf.RoundToInt
            // returns the even neighbour for an exact .5.
            intValue.value = Mathf.RoundToInt(singingCount * obj.multiply);
        }
    }
}
public class AfterSceneRestore_UpdateLimitFpsSys : UpdateSystem
{
    public override void OnUpdate()
    {
        ForEach((FpsManager obj) => {
            // Game fps is limited only while physics steps on FrameTick.
            // BeforeSceneRestore_ResetPhysicsUpdateFrequency sets FixedUpdate, and
            // SceneState_PhysicsFrequency may switch it on load.
            obj.limitGameFps = FirstInstance<PhysicsManager>.Object.physicsUpdateUpdateFrequency == PhysicsUpdateFrequency.FrameTick;
        });
    }
}
class AfterSceneRestoreSystemGroup : UpdateSystemGroup
{
    /// <summary>
    /// Recomputes values derived from restored settings: first the fps limit from the physics mode,
    /// then the camera's orthographic size and viewport.
    /// </summary>
    public AfterSceneRestoreSystemGroup()
    {
        AddSystem<AfterSceneRestore_UpdateLimitFpsSys>();
        AddSystem<CameraOrthoSizeFromZoom.Sys>();
        AddSystem<CameraViewport.Sys>();
    }
}
public class AudioMixerManager : AutoSystemData<AudioMixerManager>
{
    public List<UnityEngine.Audio.AudioMixerSnapshot> defaultSnapshots;
    public float resetTransitionTime = 0.2f;
}

static class AudioMixerManagerUtils
{
    public static void ResetSnapshots(AudioMixerManager obj)
    {
        // An empty list leaves the mixer as it is. resetTransitionTime is the blend time in
        // seconds handed to Unity's TransitionTo.
        for (int i = 0; i < obj.defaultSnapshots.Count; i++)
        {
            obj.defaultSnapshots[i].TransitionTo(obj.resetTransitionTime);
        }
    }
}
public class BeforeSceneRestore_ResetAudioAtmoSelector : UpdateSystem
{
    public override void OnUpdate()
    {
        ForEach((AudioAtmoSelector obj) => {
            AudioAtmoSelectorUtils.FadeOutAllSounds(obj);
        });

    }
}
public class BeforeSceneRestore_ResetAudioMixerManager : UpdateSystem
{
    public override void OnUpdate()
    {
        ForEach((AudioMixerManager obj) => {
            AudioMixerManagerUtils.ResetSnapshots(obj);
        });
    }
}
public class BeforeSceneRestore_ResetAudioScale : UpdateSystem
{
    public override void OnUpdate()
    {
        ForEach((SoundDistance obj) => {
            // These are the defaults for the sound distance scale; OverrideAudioScale.Sys
            // overwrites the same two fields while any OverrideAudioScale exists.
            obj.soundMargin = 0;
            obj.soundFadeDist = 20;
        });
    }
}
public class BeforeSceneRestore_ResetCameraTiltSys : UpdateSystem
{
    public override void OnUpdate()
    {
        ForEach((GameCameraTilt obj) => {
            GameCameraTiltUtils.SetTilt(obj, CameraTilt.Tilted);
        });

    }
}
public class BeforeSceneRestore_ResetCameraTransformSys : UpdateSystem
{
    public override void OnUpdate()
    {
        // Two passes are needed because rotation and transform are separate components on the
        // camera manager object; the rotation goes back to 0.
        ForEach((GameCameraManager obj, Rotation2D rotation) => {
            Rotation2DUtils.ResetRotation(rotation, 0f);
        });

        ForEach((GameCameraManager obj, Transform transform) => {
            // x and y return to the origin while z is kept, so the camera stays at its depth.
            transform.position = new Vector3(0, 0, transform.position.z);
        });

    }
}
public class BeforeSceneRestore_ResetCursorSys : UpdateSystem
{
    public override void OnUpdate()
    {
        ForEach((CursorManager obj) => {
            obj.updateMode = CursorUpdateMode.Auto;
        });
    }
}
public class BeforeSceneRestore_ResetFrameTickManager : UpdateSystem
{
    public override void OnUpdate()
    {
        ForEach((FrameTickManager obj) => {
            // Every clock and the tick counter restart from zero, and per-frame updating is turned
            // off.
            obj.localTime = 0;
            obj.tickReferenceTime = 0;
            obj.time = 0;
            obj.tickCount = 0;
            obj.updateEveryFrame = false;
        });
    }
}
public class BeforeSceneRestore_ResetInput : UpdateSystem
{
    public override void OnUpdate()
    {
        ForEach((InputManager obj) => {
            InputManagerUtils.Reset(obj);
        });
    }
}
public class BeforeSceneRestore_ResetPhysicsSettings : UpdateSystem
{
    public override void OnUpdate()
    {
        // jobOptions is a struct returned by value, so it is copied, changed and assigned back;
        // setting the field on the property directly would not compile.
        var jobOptions = Physics2D.jobOptions;
        jobOptions.useMultithreading = true;
        Physics2D.jobOptions = jobOptions;
    }
}
public class BeforeSceneRestore_ResetPhysicsUpdateFrequency : UpdateSystem
{
    public override void OnUpdate()
    {
        ForEach((PhysicsManager obj) => {
            // FixedUpdate is the default. A SceneState_PhysicsFrequency handler can replace it on
            // load, and AfterSceneRestore_UpdateLimitFpsSys reads the result.
            obj.physicsUpdateUpdateFrequency = PhysicsUpdateFrequency.FixedUpdate;
        });

    }
}
public class BeforeSceneRestore_ResetSaturatedSound : UpdateSystem
{
    public override void OnUpdate()
    {
        ForEach((SaturatedSoundManagerList obj) => {
            // Infinity removes the distance limit on the step player's filter;
            // SetSoundDistance.Sys narrows it again from the camera view height.
            obj.stepPlayer.GetComponent<SaturatedSoundDistanceFilter>().maxDistanceFromCenter = Mathf.Infinity;
        });

    }
}
public class BeforeSceneRestore_ResetZoom : UpdateSystem
{
    public override void OnUpdate()
    {
        ForEach((CameraZoom obj) => {
            obj.zoom = 1;
        });
    }
}
class BeforeSceneRestoreSystemGroup : UpdateSystemGroup
{
    public BeforeSceneRestoreSystemGroup()
    {
        // Resets come first and the camera systems last. If the group runs its systems in the
        // order they were added, camera size and viewport are recomputed from the reset zoom of 1
        // and the reset camera state.
        AddSystem<BeforeSceneRestore_ResetZoom>();
        AddSystem<BeforeSceneRestore_ResetCameraTransformSys>();
        AddSystem<BeforeSceneRestore_ResetCameraTiltSys>();
        AddSystem<BeforeSceneRestore_ResetCursorSys>();
        AddSystem<BeforeSceneRestore_ResetSaturatedSound>();
        AddSystem<BeforeSceneRestore_ResetAudioAtmoSelector>();
        AddSystem<BeforeSceneRestore_ResetAudioScale>();
        AddSystem<BeforeSceneRestore_ResetAudioMixerManager>();
        AddSystem<BeforeSceneRestore_ResetInput>();
        AddSystem<BeforeSceneRestore_ResetPhysicsSettings>();
        AddSystem<BeforeSceneRestore_ResetFrameTickManager>();
        AddSystem<BeforeSceneRestore_ResetPhysicsUpdateFrequency>();
        AddSystem<CameraOrthoSizeFromZoom.Sys>();
        AddSystem<CameraViewport.Sys>();
    }
}
public class GameScene : AutoSystemData<GameScene>
{
    /// <summary>
    /// Set once Init has built both handler lists; until then the two HandlerHelper fields are
    /// null.
    /// </summary>
    internal bool isInitialized;
    internal HandlerHelper<ILoadSceneStateHandler> loadSceneStateHandlers;
    internal HandlerHelper<ISaveSceneStateHandler> saveSceneStateHandlers;
    /// <summary>
    /// Raised to ask for a cut to the next scene; GameSceneGroup.RequestNextSceneSystem clears it
    /// when it takes the request.
    /// </summary>
    public bool requestCut;
    
    /// <summary>
    /// Condition_SceneFinishedPrewarming waits for this to reach SetupFinished.
    /// </summary>
    public SceneSetupState setupState {get; set;}
    /// <summary>
    /// This is the group that owns the scene; SceneState_Angle exchanges its angle with this
    /// group's object.
    /// </summary>
    public GameSceneGroup sceneGroup {get; set;}
}
public static class GameSceneUtils
{
    internal static bool debug;

    internal static void SaveStateAndReset(GameObject sceneObject)
    {
        // Init must come first, because saveSceneStateHandlers is null before it runs. Repeated
        // calls reuse the lists built the first time.
        Init(sceneObject);

        var gameScene = sceneObject.GetComponent<GameScene>();

        gameScene.saveSceneStateHandlers.Call();
    }

    public static void Init(GameObject gameSceneObject)
    {
        GameScene gameScene = gameSceneObject.GetComponent<GameScene>();
        // Handler lists are built only on the first call, so handlers added or activated later in
        // the hierarchy are not picked up.
        if (gameScene.isInitialized) return;

        gameScene.loadSceneStateHandlers = new HandlerHelper<ILoadSceneStateHandler>(
            gameScene.gameObject,
            handlers: GetHandlers<ILoadSceneStateHandler>(gameScene),
            callAction: obj => obj.OnLoadSceneState()
        );

        gameScene.saveSceneStateHandlers = new HandlerHelper<ISaveSceneStateHandler>(
            gameScene.gameObject,
            handlers: GetHandlers<ISaveSceneStateHandler>(gameScene),
            callAction: obj => obj.OnSaveSceneState()
        );

        gameScene.isInitialized = true;
    }

    public static List<T> GetHandlers<T>(GameScene gameScene)
    {
        var list = new List<T>();
        // Includes the scene object itself, and the children that are active in it; inactive
        // children are skipped. The scene object itself is still inactive when setup and enter
        // gather the handlers.
        AddHandlers(gameScene.gameObject, list);
        return list;
    }

    static void AddHandlers<T>(GameObject obj, List<T> list)
    {
        // The walk is depth-first. An object's own components come before its children, and
        // children follow transform order, which fixes the order in which handlers are called. An
        // inactive child hides its whole subtree.
        list.AddRange(obj.GetComponents<T>());
        foreach (Transform child in obj.transform)
        {
            if (child.gameObject.activeSelf)
                AddHandlers(child.gameObject, list);
        }
    }
}
public class HandlerHelper<T> where T : IEnableable
{
    System.Action<T> callAction;
    List<T> handlers;

    public HandlerHelper(GameObject obj, List<T> handlers, Action<T> callAction, Comparison<T> sorter = null)
    {
        // The caller's list is kept, not copied, and a sorter reorders it in place.
        this.handlers = handlers;

        if (sorter != null) {
            handlers.Sort(sorter);
        }

        this.callAction = callAction;
    }

    public void Call()
    {
        // enabled is checked at each call, so disabling a handler component skips it without
        // rebuilding the list.
        for (int i = 0; i < handlers.Count; i++) {
            if (handlers[i].enabled)
                callAction(handlers[i]);
        }
    }
}
public class OverrideAudioScale : AutoSystemData<OverrideAudioScale>
{
    public float margin;
    public float fadeDist = 10;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((OverrideAudioScale obj) => {
                // Every OverrideAudioScale writes to the same first SoundDistance, so when there
                // are several, the last one visited wins.
                var state = FirstInstance<SoundDistance>.Object;
                state.soundMargin = obj.margin;
                state.soundFadeDist = obj.fadeDist;
            });
        }
    }
}
public class SetSoundDistance : AutoSystemData<SetSoundDistance>
{
    public float normalizedHeight;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((SetSoundDistance obj) => {
                var state = FirstInstance<SaturatedSoundDistanceFilter>.Object;
                var cameraGroup = FirstInstance<CameraGroup>.Object;
                // The limit is half the view height scaled by normalizedHeight. With
                // normalizedHeight 1 and a view 10 units high, maxDistanceFromCenter becomes 5.
                state.maxDistanceFromCenter = obj.normalizedHeight * cameraGroup.viewport.viewRect.rectangle.height / 2;
            });
        }
    }
}
public class PrewarmSettings : AutoSystemData<PrewarmSettings>
{
    public float physicsPrewarmTime;
    public float prewarmTime;
}
public class SceneState_Angle : MonoBehaviour, ISaveSceneStateHandler, IEnableable, ILoadSceneStateHandler
{
    public float angle;
	public bool getAngleFromParent = true;
    bool IEnableable.enabled => this.enabled;

    public void OnSaveSceneState()
    {
        // Saving copies this scene's angle up to the group's SceneState_Angle, and loading copies
        // it back down, so the angle carries from one scene of the group to the next.
        var gameScene = GetComponent<GameScene>();

        if (gameScene.sceneGroup && SceneState_AngleUtils.HasAngle(gameScene.sceneGroup.gameObject))
        {
            float angle = SceneState_AngleUtils.GetAngle(this.gameObject);
            SceneState_AngleUtils.SaveAngle(gameScene.sceneGroup.gameObject, angle);
        }
    }

    public void OnLoadSceneState()
    {
        if (!getAngleFromParent) return;

        var gameScene = GetComponent<GameScene>();

        // Runs only when getAngleFromParent is set and the group has its own SceneState_Angle.
        if (gameScene.sceneGroup && SceneState_AngleUtils.HasAngle(gameScene.sceneGroup.gameObject))
        {
            float angle = SceneState_AngleUtils.GetAngle(gameScene.sceneGroup.gameObject);
            SceneState_AngleUtils.SaveAngle(this.gameObject, angle);
        }
    }
}
public static class SceneState_AngleUtils
{
    public static float GetAngle(GameObject sceneObject)
    {
        var angleState = sceneObject.GetComponent<SceneState_Angle>();
        // A missing component gives 0 with a warning rather than an exception.
        if (angleState == null) {
            Debug.LogWarning("(" + sceneObject.name + "): No angle state found while loading angle.");
            return 0;
        }

        return angleState.angle;
    }

    public static void SaveAngle(GameObject sceneObject, float savedAngle)
    {
        var angleState = sceneObject.GetComponent<SceneState_Angle>();
        // Saving to an object without the component only warns and changes nothing.
        if (angleState == null) {
            Debug.LogWarning("(" + sceneObject.name + "): No angle state found while saving angle.");
            return;
        }

        angleState.angle = savedAngle;
    }
    public static void SaveAngle(GameObject sceneObject, Vector2 dir)
    {
        SaveAngle(sceneObject, mathutils.vectorToAngle((Unity.Mathematics.float2)dir));
    }

    public static bool HasAngle(GameObject sceneGroupGameObject)
    {
        // Unity's implicit bool conversion is true only when the component exists and has not been
        // destroyed.
        return sceneGroupGameObject.GetComponent<SceneState_Angle>();
    }
}
public class SceneState_CameraTilt : MonoBehaviour, ILoadSceneStateHandler, IEnableable
{
    public CameraTilt tilt = CameraTilt.Tilted;

    public void OnLoadSceneState()
    {
        // The tilt is applied to the first camera of the CameraGroup;
        // BeforeSceneRestore_ResetCameraTiltSys resets that tilt to Tilted.
        GameCameraTiltUtils.SetTilt(FirstInstance<CameraGroup>.Object.firstCameraObject.GetComponent<GameCameraTilt>(), tilt);
    }
    
    bool IEnableable.enabled => this.enabled;
}
public class SceneState_Location : MonoBehaviour, ILoadSceneStateHandler, IEnableable
{
    public Location location = Location.Outside;

    public void OnLoadSceneState()
    {
        // Sets the location on the first LocationManager; if several of these handlers run, the
        // last one called wins.
        FirstInstance<LocationManager>.Object.currentLocation = this.location;
    }
    
    bool IEnableable.enabled => this.enabled;
}
public class SceneState_PhysicsFrequency : MonoBehaviour, ILoadSceneStateHandler, IEnableable
{
    public PhysicsUpdateFrequency physicsFrequency = PhysicsUpdateFrequency.FrameTick;

    public void OnLoadSceneState()
    {
        FirstInstance<PhysicsManager>.Object.physicsUpdateUpdateFrequency = physicsFrequency;
    }
    
    bool IEnableable.enabled => this.enabled;
}
public class GameSceneGroup : AutoSystemData<GameSceneGroup>
{
    public GameObject loadingState;
    /// <summary>
    /// This ordered list is what RequestNextSceneSystem walks when no nextScene is set.
    /// </summary>
    public List<GameScene> scenes;
    public GameScene currentScene;
    public GameScene nextScene;
    /// <summary>
    /// True for one update after a scene change; the next pass of ChangeSceneSystem clears it.
    /// </summary>
    public bool hasChanged {get; set;}

    public bool isNextSceneRequested;

    public class RequestNextSceneSystem : SimpleSystem<GameSceneGroup>
    {
        protected override void OnUpdateInstance(GameSceneGroup obj)
        {
            // The cut flag is consumed here and turned into isNextSceneRequested, which
            // ChangeSceneSystem acts on.
            if (obj.currentScene && obj.currentScene.requestCut) {
                obj.isNextSceneRequested = true;
                obj.currentScene.requestCut = false;

                if (obj.nextScene == null) {
                    // Picks the scene after the current one. Example: with scenes [A, B, C] and B
                    // current, index 2 gives C. With C current, index 3 equals Count and nextScene
                    // stays null. A current scene missing from the list gives IndexOf -1, so index
                    // 0.
                    int index = obj.scenes.IndexOf(obj.currentScene) + 1;
                    if (index < obj.scenes.Count) {
                        obj.nextScene = obj.scenes[index]; 
                    }
                }
            } 
        }
    }
    public class ChangeSceneSystem : SimpleSystem<GameSceneGroup>
    {
        protected override void OnUpdateInstance(GameSceneGroup obj)
        {
            if (obj.isNextSceneRequested) {
                // Leaving comes before entering, and the request flag is cleared only after both
                // have run.
                GameSceneGroupUtils.LeaveCurrentScene(obj);
                GameSceneGroupUtils.EnterNextScene(obj);
                obj.isNextSceneRequested = false;

                obj.hasChanged = true;

                // When no current scene is left after entering, control moves to the loading
                // state, aimed at the next Unity scene's entry point with localId 0.
                if (obj.currentScene == null) {
                    int nextScene = GameSceneManagerUtils.GetNextSceneId(obj.gameObject.scene);
                    Debug.Log("Load Scene: " + nextScene);
                    obj.loadingState.GetComponent<LoadingState>().entryPointAddress = new EntryPointAddress(){
                        sceneId = nextScene,
                        localId = 0
                    };
                    ObjectFSMUtils.ChangeToState(obj.loadingState);
                }
            } else {
                // hasChanged is therefore true only on the update that performed the change.
                obj.hasChanged = false;
            }
        }
    }
}
