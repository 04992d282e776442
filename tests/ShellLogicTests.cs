/*
 * Exercises the game's gameplay components by running them inside a started game rather than in
 * isolation. Shell clears saved preferences, starts the host, optionally registers a Level 1 scene
 * built in code, and steps frames until the state machine reaches "Ingame". Each test then wires
 * components to each other through GameObject fields, advances FrameLoop by frames or simulated
 * seconds, and asserts the values, camera state, sounds or scene that result. Objects are built
 * inactive and enabled only after their fields are filled, so setup that runs on enable sees
 * complete wiring. Camera and Scene are looked up afresh on each access, so they follow scene
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Starts the game as the host does, plays it into Level 1 and builds scene objects in code.</summary>
static class Shell
{
    /// <summary>
    /// Starts the game on the device (saved preferences, screen, platform) <paramref name="device"/> sets; <paramref name="baseScene"/> adds to
    /// scene 0 once it is built, before the first load; <paramref name="level1"/> adds to Level 1's scene.
    /// </summary>
    public static void Start(Action<GameObject> level1 = null, Action baseScene = null, Action device = null)
    {
        // Clearing preferences before the host starts keeps values saved by an earlier test from
        // changing this one's startup.
        PlayerPrefs.DeleteAll();
        GameHost.Start();
        // The device callback runs after the host starts but before any frame is stepped, so the
        // screen size and dpi it sets are in place when the first frame builds scene 0.
        device?.Invoke();
        if (level1 != null)
        {
            // Level 1 is registered only when a builder is given; without one the game reaches
            // Ingame with whatever scene the host provides.
            SceneManager.RegisterScene(1, "Level 1", () =>
            {
                // A scene file holds its cuts active: the setup gathers their state handlers, then hides them.
                var scene = new GameObject("Level 1");
                scene.AddComponent<GameScene>();
                scene.AddComponent<EntryPointMarker>();
                // The address's sceneId of 1 matches the index the scene is registered under, so
                // an entry point at local id 0 resolves to this object.
                scene.AddComponent<EntryPointAddressComponent>().address = new EntryPointAddress { localId = 0, sceneId = 1 };
                // The builder runs while the scene is being loaded, so anything it adds exists
                // before the scene setup gathers and hides its cuts.
                level1(scene);
            });
        }
        // Up to 10 frames are allowed for the Game object to appear; baseScene needs scene 0 built
        // but must run before Level 1 loads.
        for (int i = 0; i < 10 && !Object.FindObjectOfType<Game>(); i++) FrameLoop.Frame();
        baseScene?.Invoke();
        // The 300-frame cap stops a game that never reaches Ingame from looping forever; the
        // assertion after it then fails the test.
        for (int i = 0; i < 300 && !InGame; i++) FrameLoop.Frame();
        Assert.True(InGame);
    }

    /// <summary>
    /// The null-conditional chain yields null when there is no state machine or no current state,
    /// and the comparison is then false.
    /// </summary>
    static bool InGame => Object.FindObjectOfType<ObjectFSM>()?.currentState?.name == "Ingame";

    /// <summary>
    /// Reads the first GameCameraManager found; it throws if none exists yet, so this is only used
    /// after Start.
    /// </summary>
    public static Camera Camera => Object.FindObjectOfType<GameCameraManager>().cam;

    /// <summary>
    /// Follows the root scene's current cut, so its value changes once a cut finishes and the next
    /// one is entered.
    /// </summary>
    public static GameScene Scene => FirstInstance<GameSceneManager>.Object.rootScene.currentScene;

    /// <summary>
    /// A new object under <paramref name="parent"/> with the given components, enabled once all are on and
    /// <paramref name="set"/> has given them their fields, as a scene file loads it.
    /// </summary>
    static GameObject Build(string name, GameObject parent, IEnumerable<Type> components, Action<GameObject> set = null)
    {
        var go = new GameObject(name);
        // Passing false keeps the new object's local position at zero, so it sits exactly on its
        // parent.
        if (parent) go.transform.SetParent(parent.transform, false);
        // Deactivating before adding components makes Unity hold back their Awake and OnEnable
        // until SetActive(true), by which time every component and field is in place.
        go.SetActive(false);
        foreach (var type in components) go.AddComponent(type);
        // The callback runs while the object is inactive, so fields it sets are seen by
        // enable-time setup; fields set after Add returns are only seen by code that reads them
        // later.
        set?.Invoke(go);
        go.SetActive(true);
        return go;
    }

    public static GameObject Add(string name, GameObject parent, params Type[] components) => Build(name, parent, components);

    /// <summary>
    /// The object is named after T and T is added first, ahead of the extra component types, before
    /// its instance is returned.
    /// </summary>
    public static T Add<T>(GameObject parent, params Type[] more) where T : Component
        => Build(typeof(T).Name, parent, more.Prepend(typeof(T))).GetComponent<T>();

    /// <summary>
    /// Same as the plain overload, but the callback gets the T component to fill before the object
    /// is enabled.
    /// </summary>
    public static T Add<T>(Action<T> set, GameObject parent, params Type[] more) where T : Component
        => Build(typeof(T).Name, parent, more.Prepend(typeof(T)), go => set(go.GetComponent<T>())).GetComponent<T>();
}

public class ShellLogicTests
{
    [Fact]
    public void ConditionsGroupedLatchedDelayedAndInvertedDriveTheirConsumers()
    {
        // With count at 0, the comparison is false, so the group of it and an always-true value is
        // false and the door stays hidden, while the inverted chain outputs 1.
        Shell.Start();
        var count = Shell.Add<IntValue>(null);
        var enough = Shell.Add<Condition_CompareIntValue>(null, typeof(BoolValue));
        enough.value1Source = count.gameObject;
        enough.value2 = 3;
        enough.compareType = Condition_CompareIntValue.CompareType.GreaterOrEqual;
        var always = Shell.Add<DefaultBoolValue>(null, typeof(BoolValue));
        always.isTrue = true;
        var door = Shell.Add("Door", null);
        // One object carries the group result, a latch on it, and the consumer that turns it into
        // the door's active state.
        var group = Shell.Add<GameplayConditionGroup>(null, typeof(BoolValue), typeof(BoolValueLatch), typeof(GameplayConditionToGameObjectActiveState));
        group.sources = new List<GameObject> { enough.gameObject, always.gameObject };
        group.GetComponent<GameplayConditionToGameObjectActiveState>().targetObject = door;
        // Comparison, bool result, inverter and bool-to-float converter share one object, so the
        // float holds 1 when the count is below 3 and 0 otherwise.
        var inverted = Shell.Add<Condition_CompareIntValue>(null, typeof(BoolValue), typeof(BoolValueInverter), typeof(GameplayConditionToFloat), typeof(FloatValue));
        inverted.value1Source = count.gameObject;
        inverted.value2 = 3;
        inverted.compareType = Condition_CompareIntValue.CompareType.GreaterOrEqual;
        inverted.GetComponent<GameplayConditionToFloat>().boolObject = inverted.gameObject;
        var delayed = Shell.Add<BoolValueDelayed>(null, typeof(BoolValue));
        delayed.sourceObject = enough.gameObject;
        // The delayed copy of the comparison should turn true only once it has been true for half
        // a second.
        delayed.delay = 0.5f;

        FrameLoop.Frame();
        Assert.False(door.activeSelf);
        Assert.Equal(1, inverted.GetComponent<FloatValue>().value);

        count.value = 3;
        FrameLoop.Frame();
        Assert.True(door.activeSelf);
        Assert.Equal(0, inverted.GetComponent<FloatValue>().value);
        // One frame after the count reaches 3, the comparison and door follow immediately but the
        // 0.5 s delay has not elapsed.
        Assert.False(delayed.GetComponent<BoolValue>().isTrue);
        FrameLoop.Seconds(0.6f);
        Assert.True(delayed.GetComponent<BoolValue>().isTrue);

        // Dropping the count back to 0 resets the comparison and the delayed value at once, yet
        // the latch keeps the door shown.
        count.value = 0;
        FrameLoop.Frame();
        Assert.False(enough.GetComponent<BoolValue>().isTrue);
        Assert.False(delayed.GetComponent<BoolValue>().isTrue);
        Assert.True(door.activeSelf);
    }

    [Fact]
    public void StopwatchTimerDoMathAndMapsFollowTime()
    {
        Shell.Start();
        var running = Shell.Add<DefaultBoolValue>(null, typeof(BoolValue));
        running.isTrue = true;
        // The speed selector reads the running flag; while it is true the stopwatch counts up at
        // about one second per second.
        var watch = Shell.Add<Stopwatch>(null, typeof(FloatValue), typeof(StopwatchSelectSpeed));
        watch.GetComponent<StopwatchSelectSpeed>().boolObject = running.gameObject;
        var timer = Shell.Add<TimeCounter>(null, typeof(TimeCounterToIntValue), typeof(IntValue));
        // With ticks every 0.25 s, 0.6 s yields the asserted count of 3, one more than the two
        // whole intervals in that time.
        timer.tickInterval = 0.25f;
        var two = Shell.Add<IntValue>(null);
        two.value = 2;
        var doubled = Shell.Add<DoMath>(null, typeof(IntValue));
        var sum = Shell.Add<DoMath>(null, typeof(FloatValue));
        (sum.sourceObject1, sum.sourceObject2, sum.operation) = (doubled.gameObject, watch.gameObject, DoMath.Operation.Add);
        (doubled.sourceObject1, doubled.sourceObject2, doubled.operation) = (timer.gameObject, two.gameObject, DoMath.Operation.Multiply);
        // Ends as timer count × 2 = 3 × 2 = 6, and sum adds the stopwatch time to that.
        var hundred = Shell.Add<IntValue>(null);
        hundred.value = 100;
        // The mapper reads its output maximum from the object holding 100; the test expects the
        // stopwatch time times 100.
        var mapped = Shell.Add<MapValue>(null, typeof(ValueMappingComponent), typeof(ValueMappingComponentSource), typeof(FloatValue));
        mapped.inputObject = watch.gameObject;
        mapped.GetComponent<ValueMappingComponentSource>().outputMaxObject = hundred.gameObject;

        FrameLoop.Seconds(0.6f);
        float time = watch.GetComponent<FloatValue>().value;
        Assert.InRange(time, 0.55f, 0.65f);
        Assert.Equal(3, timer.GetComponent<IntValue>().value);
        Assert.Equal(6, doubled.GetComponent<IntValue>().value);
        // Compared to 4 decimal places since sum mixes the int 6 with the float stopwatch time.
        Assert.Equal(6 + time, sum.GetComponent<FloatValue>().value, 4);
        Assert.Equal(time * 100, mapped.GetComponent<FloatValue>().value, 3);

        // With the flag false the stopwatch is expected to run back by about 0.2 in 0.2 s, hence
        // the range time - 0.25 to time - 0.15.
        running.isTrue = false;
        FrameLoop.Seconds(0.2f);
        Assert.InRange(watch.GetComponent<FloatValue>().value, time - 0.25f, time - 0.15f);
    }

    /// <summary>Puts the zoom rig on the main camera, its spring driven by the returned gameplay value.</summary>
    static FloatValue ZoomRig()
    {
        var camera = Shell.Camera.gameObject;
        camera.AddComponent<CameraZoom>();
        camera.AddComponent<CameraZoomWorldSettings>();
        camera.AddComponent<CameraOrthoSizeFromZoom>();
        var config = ScriptableObject.CreateInstance<CameraZoomConfig>();
        // The test data fit these rules: a smaller physical side up to 5 inches gives zoom 2, up
        // to 12 gives 1.5, and larger screens fall to the -1 entry with zoom 1.
        config.zoomSetups = new List<CameraZoomSetup>
        {
            new CameraZoomSetup { name = "phone", physicalSmallerSizeInInches = 5, baseZoom = 2 },
            new CameraZoomSetup { name = "tablet", physicalSmallerSizeInInches = 12, baseZoom = 1.5f },
            new CameraZoomSetup { name = "desktop", physicalSmallerSizeInInches = -1, baseZoom = 1 },
        };
        camera.AddComponent<CameraBaseZoomFromScreenSize>().zoomConfig = config;
        camera.AddComponent<CameraReferenceObject>().targetCamera = camera;
        camera.AddComponent<CameraRenderZoom>();
        camera.AddComponent<CameraZoomSpring>();
        var gameplay = Shell.Add<FloatValue>(null);
        var toZoom = camera.AddComponent<FloatValueToZoom>();
        (toZoom.floatValueObject, toZoom.zoomRange) = (gameplay.gameObject, new FloatRange(1, 2));
        return gameplay;
    }

    [Fact]
    public void BaseZoomFromTheScreenSizeAndASpringZoomSetTheOrthoSizeAndViewport()
    {
        FloatValue gameplay = null;
        Shell.Start(baseScene: () => gameplay = ZoomRig());
        // 1920x1080 at 96 dpi: the smaller side is 11.25 inches, a tablet.
        var cam = Shell.Camera;
        Assert.Equal(1.5f, cam.GetComponent<CameraZoom>().baseZoom);
        // The orthographic size is 14.0625 divided by the product of base zoom and spring zoom,
        // here 1.5 × 1.
        Assert.Equal(14.0625f / 1.5f, cam.orthographicSize, 4);
        var view = FirstInstance<CameraGroup>.Object.viewport.viewRect.rectangle;
        // Viewport height is twice the orthographic size and its width follows the 16:9 screen.
        Assert.Equal(2 * 14.0625f / 1.5f, view.height, 3);
        Assert.Equal(view.height * 16 / 9, view.width, 3);

        gameplay.value = 1;
        FrameLoop.Frames(3);
        float zoom = cam.GetComponent<CameraZoom>().zoom;
        // After three frames the spring zoom lies strictly between 1 and 2, so it eases toward the
        // target instead of jumping.
        Assert.InRange(zoom, 1.01f, 1.9f);
        FrameLoop.Seconds(1);
        Assert.Equal(2, cam.GetComponent<CameraZoom>().zoom, 2);
        // Once settled, zoom 2 and base 1.5 give 14.0625 / 3.
        Assert.Equal(14.0625f / 3, cam.orthographicSize, 2);
    }

    [Fact]
    public void TheCameraFollowsWeightedTargetsAPositionScreenSlotsAndTheSceneAngle()
    {
        // Rotation2D is put on the camera before Level 1 loads so the scene-angle rotation at the
        // end has something to set.
        Shell.Start(baseScene: () => Shell.Camera.gameObject.AddComponent<Rotation2D>());
        var camera = Shell.Camera.transform;
        var group = Shell.Add<GameCameraWeightedTargetGroup>(null, typeof(CameraReferenceObject));
        group.GetComponent<CameraReferenceObject>().targetCamera = camera.gameObject;
        // This weight-1 entry has no target object and contributes the origin, so the mean is (1 ×
        // (0,0) + 3 × (4,8)) / 4 = (3,6).
        Shell.Add<GameCameraWeightedTarget>(group.gameObject).weight = 1;
        var followed = Shell.Add<GameCameraWeightedTarget>(group.gameObject);
        (followed.weight, followed.targetObject) = (3, Shell.Add("Target", null));
        followed.targetObject.transform.position = new Vector3(4, 8, 0);
        FrameLoop.Frame();
        Assert.Equal(new Vector3(3, 6, 0), camera.position);

        // Disabling the group stops it moving the camera, so the fixed position alone decides
        // where the camera goes.
        group.gameObject.SetActive(false);
        var position = Shell.Add<ApplyPositionToCamera>(null, typeof(CameraReferenceObject), typeof(Position2D));
        position.GetComponent<CameraReferenceObject>().targetCamera = camera.gameObject;
        position.GetComponent<Position2D>().position = new Vector2(-5, 1);
        FrameLoop.Frame();
        Assert.Equal(new Vector3(-5, 1, 0), camera.position);

        // A slot is a viewport width (ortho size 5 at 16:9) plus the padding: 20 units.
        position.gameObject.SetActive(false);
        var walker = Shell.Add("Walker", null);
        walker.transform.position = new Vector3(25, 3, 0);
        var body = Shell.Add<Rigidbody2D>(walker);
        body.velocity = new Vector2(4, 0);
        // The camera is asserted right after this Add without a frame, so the slot position is
        // applied as soon as the object is enabled.
        Shell.Add<CameraSlotMovement>(slots =>
        {
            (slots.targetObject, slots.padding, slots.yPos) = (walker, 20 - 2 * 5 * 16f / 9, 2);
            slots.GetComponent<SlowDownOnCameraSlotChange>().multiplier = 0.5f;
        }, null, typeof(SlowDownOnCameraSlotChange));
        Assert.Equal(new Vector3(20, 2, 0), camera.position);
        // Moving to x 45 crosses into the next slot, giving camera x 40, and the slot change
        // halves the walker's speed from 4 to 2.
        walker.transform.position = new Vector3(45, 3, 0);
        FrameLoop.Frame();
        Assert.Equal(new Vector3(40, 2, 0), camera.position);
        Assert.Equal(2, body.velocity.x, 3);

        var angle = Shell.Add<CameraRotationFromSceneAngle>(null, typeof(GameSceneReference), typeof(SetCameraRotation));
        angle.GetComponent<GameSceneReference>().sceneObject = FirstInstance<GameSceneManager>.Object.rootScene.gameObject;
        // The camera rotation is expected to be the negative of the scene angle, so 30 gives -30.
        FirstInstance<GameSceneManager>.Object.rootScene.GetComponent<SceneState_Angle>().angle = 30;
        FrameLoop.Frame();
        // DeltaAngle turns 330 into -30 so the comparison is independent of how Unity wraps Euler
        // angles.
        Assert.Equal(-30, Mathf.DeltaAngle(0, camera.eulerAngles.z), 3);
    }

    static SoundDefinition Sound(string name)
    {
        var sound = ScriptableObject.CreateInstance<SoundDefinition>();
        sound.name = name;
        // 441000 samples at 44100 Hz is a 10-second mono clip, long enough to still be playing
        // when the assertions run.
        sound.clips = new List<AudioClip> { AudioClip.Create(name, 441000, 1, 44100, false) };
        return sound;
    }

    /// <summary>
    /// SingleOrDefault throws if two instances of the same definition are playing at once, so a
    /// doubled play also fails the test.
    /// </summary>
    static SoundInstance Playing(SoundDefinition sound) =>
        Object.FindObjectsOfType<SoundInstance>().SingleOrDefault(s => s.definition == sound && s.audioSource.isPlaying);

    [Fact]
    public void EnteringAndLeavingACutRunItsSceneActions()
    {
        SoundDefinition enterSound = Sound("enter"), leaveSound = Sound("leave"), atmo = Sound("atmo");
        GameObject door = null;
        ActionState action = null;
        // The first cut shows the door and starts the enter sound and atmosphere on entry, and
        // plays the leave sound on leaving.
        Shell.Start(level1: cut =>
        {
            cut.AddComponent<SceneFinishedState>();
            door = Shell.Add("Door", cut);
            door.SetActive(false);
            var show = cut.AddComponent<EnterScene_SetObjectActiveState>();
            (show.targetObject, show.activeState) = (door, true);
            cut.AddComponent<EnterScene_PlaySound>().sound = enterSound;
            cut.AddComponent<EnterScene_SetAtmo>().sound = atmo;
            cut.AddComponent<LeaveScene_PlaySound>().sound = leaveSound;
            // The second cut is a separate root object with its own GameScene, which is entered
            // once the first finishes.
            var next = Shell.Add("Level 1 Cut 2", null, typeof(GameScene));
            action = Shell.Add<ActionState>(next);
            next.AddComponent<EnterScene_RequestAction>().targetObject = action.gameObject;
        });
        Assert.True(door.activeSelf);
        Assert.NotNull(Playing(enterSound));
        Assert.NotNull(Playing(atmo));
        Assert.Null(Playing(leaveSound));
        // The action in the next cut stays idle until that cut is entered.
        Assert.Equal(ActionState.State.Idle, action.state);

        // Setting waitingForFinish ends the cut; three frames are enough for the switch to the
        // next cut.
        Shell.Scene.GetComponent<SceneFinishedState>().waitingForFinish = true;
        FrameLoop.Frames(3);
        Assert.Equal("Level 1 Cut 2", Shell.Scene.name);
        Assert.Equal(ActionState.State.Requested, action.state);
        Assert.NotNull(Playing(leaveSound));
        // The enter sound stops when its cut is left, while the leave sound starts.
        Assert.Null(Playing(enterSound));
    }

    [Fact]
    public void SceneScriptsAreUpdatedEveryFrameWhileTheirCutIsOn()
    {
        UpdatableSceneScript_StreamMigrateSaveAngle script = null;
        Shell.Start(level1: cut =>
        {
            // With the angle not taken from the parent, it is set by the scene script alone.
            cut.AddComponent<SceneState_Angle>().getAngleFromParent = false;
            script = Shell.Add<UpdatableSceneScript_StreamMigrateSaveAngle>(s =>
            {
                s.GetComponent<GameSceneReference>().sceneObject = cut;
                s.group1Object = Shell.Add("Group 1", s.gameObject);
                s.group2Object = Shell.Add("Group 2", s.gameObject);
                s.group1DirectionObject = Shell.Add<Direction2D>(s.gameObject).gameObject;
                s.group2DirectionObject = Shell.Add<Direction2D>(s.gameObject).gameObject;
                // Group 1 points left (180°) and group 2 up (90°); with one walker in group 1 and
                // none in group 2, the angle is 180.
                s.group1DirectionObject.GetComponent<Direction2D>().direction = Vector2.left;
                s.group2DirectionObject.GetComponent<Direction2D>().direction = Vector2.up;
                Shell.Add("Walker", s.group1Object);
            }, cut, typeof(GameSceneReference));
        });
        var angle = Shell.Scene.GetComponent<SceneState_Angle>();
        Assert.Equal(180, angle.angle, 3);

        // Two walkers in group 2 now outnumber the one in group 1, and the angle switches to group
        // 2's 90 after a frame.
        Shell.Add("Walker", script.group2Object);
        Shell.Add("Walker", script.group2Object);
        FrameLoop.Frame();
        Assert.Equal(90, angle.angle, 3);
    }

    [Fact]
    public void FrameTickPhysicsLimitsTheGameFpsWhileInGameAndTicksAtTheTickRate()
    {
        // Adding the physics frequency state to the cut gives Level 1 a tick rate; the first frame
        // in game applies the frame limit.
        Shell.Start(level1: cut => cut.AddComponent<SceneState_PhysicsFrequency>());
        var tick = FirstInstance<FrameTickManager>.Object;
        FrameLoop.Frame();
        // 24 ticks a second on a 60 Hz display: every second refresh, 30 frames a second.
        Assert.Equal((30, 2), (Application.targetFrameRate, QualitySettings.vSyncCount));
        // Each simulated frame now lasts as long as at the limited rate, so 30 frames cover one
        // second.
        FrameLoop.frameTime = 1f / Application.targetFrameRate;
        int ticks = 0, start = tick.tickCount;
        for (int i = 0; i < 30; i++)
        {
            FrameLoop.Frame();
            ticks += tick.isTick ? 1 : 0;
        }
        // Counting isTick on each frame must agree with the change in tickCount, so every tick is
        // reported on the frame it happens.
        Assert.Equal(ticks, tick.tickCount - start);
        // A second at a 24 Hz tick gives at least 24 ticks and at most one per frame, 30.
        Assert.InRange(ticks, 24, 30);
        Assert.Equal(1f / 24, SpriteAnimationTickTime.deltaTime);

        // Leaving Ingame for the Menu state lifts the limit back to 60 frames a second with vSync
        // on every refresh.
        ObjectFSMUtils.ChangeToState(Object.FindObjectOfType<ObjectFSM>().transform.Find("Menu").gameObject);
        FrameLoop.Frames(2);
        Assert.Equal((60, 1), (Application.targetFrameRate, QualitySettings.vSyncCount));
    }

    /// <summary>
    /// Builds an empty root object with the given number of children for the spawn tests to count.
    /// </summary>
    static GameObject Group(int children)
    {
        var group = Shell.Add("Group", null);
        for (int i = 0; i < children; i++) Shell.Add("Member", group);
        return group;
    }

    [Fact]
    public void SpawnCountsFollowTargetsLimitsEmptyGroupsValuesAndSceneEntry()
    {
        SpawnCount onEnter = null;
        Shell.Start(level1: cut =>
        {
            onEnter = Shell.Add<SpawnCount>(cut);
            var set = cut.AddComponent<EnterScene_SetSpawnCount>();
            (set.spawnCount, set.count) = (onEnter, 7);
        });
        Assert.Equal(7, onEnter.count);

        var target = Shell.Add<IntValue>(null);
        target.value = 5;
        // One object holds the count, its target group, the wanted count read from target, a cap
        // of 3, and a condition that is true when the count is zero.
        var kept = Shell.Add<SpawnCount>(null, typeof(SpawnGroupTarget), typeof(KeepGroupCount), typeof(IntValueToKeepGroupCount), typeof(MaxGroupCount), typeof(Condition_SpawnCountZero), typeof(BoolValue));
        var group = Group(1);
        kept.GetComponent<SpawnGroupTarget>().targetGroupObject = kept.GetComponent<KeepGroupCount>().groupObject = group;
        kept.GetComponent<IntValueToKeepGroupCount>().sourceObject = target.gameObject;
        (kept.GetComponent<MaxGroupCount>().spawnerObject, kept.GetComponent<MaxGroupCount>().maxCount) = (kept.gameObject, 3);
        kept.GetComponent<Condition_SpawnCountZero>().groupObject = kept.gameObject;
        // This spawner's group has no members, so it sets its own count to 1.
        var refill = Shell.Add<SetSpawnCountWhenGroupIsEmpty>(null, typeof(SpawnCount), typeof(SpawnGroupTarget));
        (refill.spawnerObject, refill.GetComponent<SpawnGroupTarget>().targetGroupObject) = (refill.gameObject, Group(0));
        var adding = Shell.Add<IntValueToSpawnCount>(null, typeof(SpawnCount));
        (adding.sourceObject, adding.mode) = (target.gameObject, IntValueToSpawnCount.Mode.Add);
        FrameLoop.Frames(2);
        // Five wanted, one there, at most three: two more.
        Assert.Equal(2, kept.count);
        Assert.False(kept.GetComponent<BoolValue>().isTrue);
        Assert.Equal(1, refill.GetComponent<SpawnCount>().count);
        Assert.Equal(10, adding.GetComponent<SpawnCount>().count);

        // The group now has three members, reaching the cap, so the count drops to 0 and the zero
        // condition turns true.
        Shell.Add("Member", group);
        Shell.Add("Member", group);
        FrameLoop.Frame();
        Assert.Equal(0, kept.count);
        Assert.True(kept.GetComponent<BoolValue>().isTrue);
    }

    static GameObject Grid(GameObject cut, int columns, int rows)
    {
        // The generator runs at setup with the given columns, rows and spacing;
        // Setup_GeneratePositions fills the position list.
        var grid = Shell.Add<GridPositionsGenerator>(cut, typeof(Position2DList), typeof(Setup_GeneratePositions));
        (grid.xCount, grid.yCount, grid.xSpacing, grid.ySpacing) = (columns, rows, 0.4f, 2);
        return grid.gameObject;
    }

    static GameObject Spawner(GameObject cut, GameObject crowd, GameObject positions, params Type[] more)
    {
        // The extra types come first, followed by the position list reference, the instantiator
        // reference, the target group and the character type.
        var spawner = Shell.Add("Spawner", cut, more.Concat(new[] { typeof(PositionsListReference), typeof(SpawnInstantiatorReference), typeof(SpawnGroupTarget), typeof(CharacterRepresentationTypeComponent) }).ToArray());
        spawner.GetComponent<PositionsListReference>().positionsListObject = positions;
        spawner.GetComponent<SpawnGroupTarget>().targetGroupObject = crowd;
        spawner.GetComponent<CharacterRepresentationTypeComponent>().type = CharacterRepresentationType.WalkRun;
        return spawner;
    }

    static IEnumerable<Vector2> Positions(GameObject group) =>
        group.transform.Cast<Transform>().Select(t => new Vector2(MathF.Round(t.position.x, 3), MathF.Round(t.position.y, 3)));

    [Fact]
    public void SpawnersPlaceCrowdsOnGeneratedPositionsAndRefillThem()
    {
        GameObject crowd = null, queue = null;
        Shell.Start(level1: cut =>
        {
            crowd = Shell.Add("Crowd", cut);
            queue = Shell.Add("Queue", cut);
            Spawner(cut, crowd, Grid(cut, 3, 2), typeof(SpawnCharactersFromPositions_Setup));
            // The queue spawner has five positions but keeps its group at 3 members.
            var refill = Spawner(cut, queue, Grid(cut, 5, 1), typeof(SpawnCharactersFromPositionsAndSpawnCount), typeof(SpawnCount), typeof(KeepGroupCount));
            (refill.GetComponent<KeepGroupCount>().groupObject, refill.GetComponent<KeepGroupCount>().targetCount) = (queue, 3);
        }, baseScene: () =>
        {
            // The walk-run instantiator makes copies of a blank stand-in for the character prefab.
            var prefab = new GameObject("Walker");
            // MakePrefab marks the blank object as a prefab so copies can be instantiated from it.
            FrameLoop.MakePrefab(prefab);
            var instantiator = Shell.Add<InstantiatorComponent>(i => i.prefab = prefab, null, typeof(BasicInstantiatorComponent));
            // The character manager's walk-run instantiator is replaced so spawners using WalkRun
            // create copies of the blank object.
            FirstInstance<CharacterManager>.Object.walkRunInstantiator = instantiator;
        });
        // The grid's points lie a diameter (1.6) and its spacing apart, one radius inside its edges.
        var expected = from y in new[] { -1.8f, 1.8f } from x in new[] { -2f, 0, 2f } select (x, y);
        Assert.Equal(expected, Positions(crowd).Select(p => (p.x, p.y)));
        // Of the five queue positions at x -4, -2, 0, 2, 4 only the first three are filled.
        Assert.Equal(new[] { -4f, -2f, 0f }, Positions(queue).Select(p => p.x));

        // Removing the member at -4 leaves two, so the spawner refills with the next free
        // position, 2.
        Object.Destroy(queue.transform.GetChild(0).gameObject);
        FrameLoop.Frames(2);
        Assert.Equal(new[] { -2f, 0f, 2f }, Positions(queue).Select(p => p.x));
    }

    [Theory]
    [InlineData(Condition_CompareIntValue.CompareType.Greater, 3, 2, true)]
    [InlineData(Condition_CompareIntValue.CompareType.Greater, 2, 2, false)]
    [InlineData(Condition_CompareIntValue.CompareType.GreaterOrEqual, 2, 2, true)]
    [InlineData(Condition_CompareIntValue.CompareType.Equal, 2, 3, false)]
    [InlineData(Condition_CompareIntValue.CompareType.LessOrEqual, 2, 2, true)]
    [InlineData(Condition_CompareIntValue.CompareType.Less, 2, 2, false)]
    [InlineData(Condition_CompareIntValue.CompareType.NotEqual, 2, 3, true)]
    public void IntComparisonsReadTheirSourcesAndAndIntoTheValue(Condition_CompareIntValue.CompareType type, int value1, int value2, bool expected)
    {
        Shell.Start();
        var source = Shell.Add<IntValue>(null);
        source.value = value2;
        // Unlike the first test, value1 is a constant and value2 is read from a source object.
        var condition = Shell.Add<Condition_CompareIntValue>(c => (c.value1, c.value2Source, c.compareType) = (value1, source.gameObject, type), null, typeof(BoolValue));
        FrameLoop.Frame();
        Assert.Equal(expected, condition.GetComponent<BoolValue>().isTrue);
    }

    [Fact]
    public void GroupsResolveTheirSourceGroupsFirstAndConsumersFollowAReference()
    {
        Shell.Start();
        var on = Shell.Add<DefaultBoolValue>(d => d.isTrue = true, null, typeof(BoolValue));
        var off = Shell.Add<DefaultBoolValue>(null, typeof(BoolValue));
        // Outer is created before inner but lists inner as a source, so inner has to be resolved
        // first for outer to see its current value.
        var outer = Shell.Add<GameplayConditionGroup>(null, typeof(BoolValue));
        var inner = Shell.Add<GameplayConditionGroup>(g => g.sources = new List<GameObject> { on.gameObject }, null, typeof(BoolValue));
        outer.sources = new List<GameObject> { inner.gameObject, on.gameObject };
        var lamp = Shell.Add("Lamp", null);
        // The consumer reads outer through a reference and inverts it, so the lamp is hidden while
        // outer is true.
        var consumer = Shell.Add<GameplayConditionToGameObjectActiveState>(c => (c.targetObject, c.invertActivation) = (lamp, true), null, typeof(BoolValueReference));
        consumer.GetComponent<BoolValueReference>().boolValueObject = outer.gameObject;
        FrameLoop.Frame();
        Assert.True(outer.GetComponent<BoolValue>().isTrue);
        Assert.False(lamp.activeSelf);

        inner.sources.Add(off.gameObject);
        FrameLoop.Frame();
        Assert.False(inner.GetComponent<BoolValue>().isTrue);
        Assert.False(outer.GetComponent<BoolValue>().isTrue);
        Assert.True(lamp.activeSelf);

        // Groups that name each other are each evaluated once a frame.
        inner.sources.Add(outer.gameObject);
        FrameLoop.Frame();
        Assert.False(outer.GetComponent<BoolValue>().isTrue);
    }

    [Theory]
    [InlineData(DoMath.Operation.Divide, false, 3.5f)]
    [InlineData(DoMath.Operation.Divide, true, 3)]
    [InlineData(DoMath.Operation.Subtract, true, 5)]
    [InlineData(DoMath.Operation.Max, false, 7)]
    [InlineData(DoMath.Operation.Min, true, 2)]
    public void DoMathUsesIntMathOnlyWhenBothSourcesAreInts(DoMath.Operation operation, bool ints, float expected)
    {
        Shell.Start();
        // The first source is an IntValue or a FloatValue depending on the case, while the second
        // is always the int 2.
        var seven = Shell.Add("Seven", null, ints ? typeof(IntValue) : typeof(FloatValue));
        FloatIntValueUtils.SetValue(seven, 7);
        var two = Shell.Add<IntValue>(null);
        two.value = 2;
        var result = Shell.Add<DoMath>(m => (m.sourceObject1, m.sourceObject2, m.operation) = (seven, two.gameObject, operation), null, typeof(FloatValue));
        FrameLoop.Frame();
        // 7 / 2 gives 3.5 with a float source and 3 when both are ints; subtract gives 5, max 7
        // and min 2.
        Assert.Equal(expected, result.GetComponent<FloatValue>().value);
    }

    [Fact]
    public void DoMathTakesAZeroIntDivisorAndSourcesNamingEachOther()
    {
        Shell.Start();
        var zero = Shell.Add<IntValue>(null);
        // This divides the value by itself: 5 / 5 = 1, and 0 / 0 is expected to give 0 rather than
        // throw.
        var quotient = Shell.Add<DoMath>(m => (m.sourceObject1, m.sourceObject2, m.operation) = (zero.gameObject, zero.gameObject, DoMath.Operation.Divide), null, typeof(IntValue));
        var first = Shell.Add<DoMath>(null, typeof(IntValue));
        var second = Shell.Add<DoMath>(m => (m.sourceObject1, m.sourceObject2) = (first.gameObject, zero.gameObject), null, typeof(IntValue));
        (first.sourceObject1, first.sourceObject2) = (second.gameObject, zero.gameObject);
        // Operation is left at its default, and the expected 10 from 5 and 5 shows that default
        // adds.
        var later = Shell.Add<DoMath>(m => (m.sourceObject1, m.sourceObject2) = (zero.gameObject, zero.gameObject), null, typeof(IntValue));
        zero.value = 5;
        FrameLoop.Frame();
        Assert.Equal(10, later.GetComponent<IntValue>().value);
        Assert.Equal(1, quotient.GetComponent<IntValue>().value);
        zero.value = 0;
        FrameLoop.Frame();
        Assert.Equal(0, quotient.GetComponent<IntValue>().value);
        Assert.Equal(0, later.GetComponent<IntValue>().value);
    }

    [Theory]
    [InlineData(1080, 1920, 96, 1.5f, 0.5625f)]
    [InlineData(1920, 1080, 400, 2, 1)]
    [InlineData(3840, 2160, 96, 1, 1)]
    public void TheSmallerPhysicalSidePicksTheBaseZoomAndPortraitZoomsOut(int width, int height, float dpi, float baseZoom, float orientationZoom)
    {
        Shell.Start(baseScene: () => ZoomRig(), device: () => (Screen.width, Screen.height, Screen.dpi) = (width, height, dpi));
        Assert.Equal(baseZoom, Shell.Camera.GetComponent<CameraZoom>().baseZoom);
        Assert.Equal(14.0625f / (baseZoom * orientationZoom), Shell.Camera.orthographicSize, 3);
    }

    [Fact]
    public void GeneratedPositionsAreSortedScaledOffsetAndMovedToZeroInThatOrder()
    {
        Position2DList list = null;
        Shell.Start(level1: cut =>
        {
            list = Shell.Add<Position2DList>(cut, typeof(Setup_GeneratePositions), typeof(TransformPositionsGenerator), typeof(SortPositions), typeof(Direction2D),
                typeof(PositionGeneratorOutputScale), typeof(PositionGeneratorOutputOffset), typeof(PositionGeneratorResetClosestAtZero));
            // The points are child transforms read by the generator in this order: (1,0), (3,0),
            // (2,1).
            foreach (var p in new[] { new Vector3(1, 0), new Vector3(3, 0), new Vector3(2, 1) }) Shell.Add("Point", list.gameObject).transform.position = p;
            list.GetComponent<Direction2D>().direction = Vector2.left;
            list.GetComponent<PositionGeneratorOutputScale>().scale = new Vector2(2, 1);
            list.GetComponent<PositionGeneratorOutputOffset>().offset = Vector2.one;
        });
        // Right to left (3,0) (2,1) (1,0); scaled (6,0) (4,1) (2,0); offset (7,1) (5,2) (3,1); (3,1) to zero.
        Assert.Equal(new[] { new Vector2(4, 0), new Vector2(2, 1), Vector2.zero }, list.positions.AsArray().ToArray());
    }

    [Theory]
    [InlineData(FrameTickManager.UpdateMode.OnFrame, true, false, 12)]
    [InlineData(FrameTickManager.UpdateMode.OnFrame, false, false, 6)]
    [InlineData(FrameTickManager.UpdateMode.OnPostPhysics, false, false, 0)]
    [InlineData(FrameTickManager.UpdateMode.OnPostPhysics, false, true, 1)]
    public void TheTickModeDecidesWhichFramesTick(FrameTickManager.UpdateMode mode, bool everyFrame, bool skipFrame, int ticks)
    {
        Shell.Start();
        var tick = FirstInstance<FrameTickManager>.Object;
        (tick.updateMode, tick.updateEveryFrame, tick.skipFrame) = (mode, everyFrame, skipFrame);
        int start = tick.tickCount;
        // 12 frames at 60 Hz: a 24 Hz tick lands on every second one, as no late ticks are caught up.
        FrameLoop.Frames(12);
        Assert.Equal(ticks, tick.tickCount - start);
    }

    [Fact]
    public void ASlotTrackerStepsTheCameraAlongItsDirectionWhenTheSlotChanges()
    {
        Shell.Start();
        // The camera movement steps along the tracker's direction, here up.
        var tracker = Shell.Add<SlotTracker1D>(t => t.width = 10, null, typeof(Position1D), typeof(Direction2D), typeof(SlotTrackerCameraMovement));
        tracker.GetComponent<Direction2D>().direction = Vector2.up;
        var position = tracker.GetComponent<Position1D>();
        position.position = 14;
        // The values fit slot = round(position / width) with the camera at slot × width: 14 gives
        // slot 1 and y 10.
        FrameLoop.Frame();
        Assert.Equal(new Vector3(0, 10, 0), Shell.Camera.transform.position);
        Shell.Camera.transform.position = Vector3.zero;
        position.position = 12;
        FrameLoop.Frame();
        // 12 is still slot 1, so the camera is not moved back from where the test put it.
        Assert.Equal(Vector3.zero, Shell.Camera.transform.position);
        position.position = 26;
        FrameLoop.Frame();
        // 26 rounds to slot 3, so the camera goes to y 30 regardless of its current position.
        Assert.Equal(new Vector3(0, 30, 0), Shell.Camera.transform.position);
    }

    [Fact]
    public void LeavingClearsTheGroupAndEnteringBlendsTheMixerSnapshots()
    {
        var mixer = new UnityEngine.Audio.AudioMixer();
        UnityEngine.Audio.AudioMixerSnapshot calm = new() { audioMixer = mixer }, loud = new() { audioMixer = mixer };
        GameObject group = null;
        Shell.Start(level1: cut =>
        {
            cut.AddComponent<SceneFinishedState>();
            // Leaving the cut destroys the children of this group.
            group = Shell.Add("Group", cut, typeof(LeaveScene_DestroyGroupCharacters));
            Shell.Add("Walker", group);
            Shell.Add("Walker", group);
            var next = Shell.Add("Level 1 Cut 2", null, typeof(GameScene), typeof(EnterScene_SetMixerSnapshots));
            var blend = next.GetComponent<EnterScene_SetMixerSnapshots>();
            (blend.mixerSnapshots1, blend.mixerSnapshots2, blend.lerp, blend.transitionTime) = (calm, loud, 0.25f, 2);
        });
        Assert.Equal(2, group.transform.childCount);

        Shell.Scene.GetComponent<SceneFinishedState>().waitingForFinish = true;
        FrameLoop.Frames(3);
        Assert.Equal(0, group.transform.childCount);
        Assert.Equal(new[] { calm, loud }, mixer.transitionSnapshots);
        Assert.Equal(new[] { 0.75f, 0.25f }, mixer.transitionWeights);
        Assert.Equal(2, mixer.transitionTime);
    }

    [Fact]
    public void CullingSeesAWiderViewThanIsDrawnAndTheCameraTakesItsDisplayAndSorting()
    {
        // The culling offset is added in baseScene so the camera has it before Level 1 loads.
        Shell.Start(baseScene: () => Shell.Camera.gameObject.AddComponent<CameraCullingFixTag>().orthoSizeOffset = 3);
        var cam = Shell.Camera;
        cam.GetComponent<GameCameraManager>().cameraId = 1;
        float drawn = cam.orthographicSize, culled = 0;
        // onPreCull records the size in use while culling, which should be the drawn size plus 3.
        Camera.onPreCull += c => culled = c.orthographicSize;
        FrameLoop.Frame();
        // After the frame the camera is back at its drawn size.
        Assert.Equal((drawn + 3, drawn), (culled, cam.orthographicSize));
        // Camera id 1 is expected to become target display 1.
        Assert.Equal((1, UnityEngine.Rendering.OpaqueSortMode.NoDistanceSort), (cam.targetDisplay, cam.opaqueSortMode));
    }

    [Fact]
    public void ValueOperatorsMeasureLimitDifferenceMultiplyEaseAndRange()
    {
        Shell.Start();
        var a = Shell.Add<Position2D>(null);
        var b = Shell.Add("B", null);
        b.transform.position = new Vector3(3, 4, 0);
        // a is at the origin and b at (3,4), so the distance is 5; times 2 gives 10.
        var distance = Shell.Add<CalculateDistance>(d => (d.obj1, d.obj2) = (a.gameObject, b), null, typeof(FloatValue));
        var doubled = Shell.Add<MultiplyValue>(m => (m.valueObject1, m.valueObject2) = (distance.gameObject, Shell.Add<IntValue>(null).gameObject), null, typeof(FloatValue));
        doubled.valueObject2.GetComponent<IntValue>().value = 2;
        // Moving toward 5 at 6 per second reaches about 3 after 0.5 s, and all of 5 after another
        // second.
        var eased = Shell.Add<FloatMoveTowardsValue>(m => (m.targetFloatObject, m.maxDeltaPerSecond) = (distance.gameObject, 6), null, typeof(FloatValue));
        var max = Shell.Add<IntValue>(null);
        max.value = 4;
        // The limiter caps the value at the max read from max, so 9 becomes 4.
        var limited = Shell.Add<IntValueLimiter>(null, typeof(IntValue), typeof(IntValueToIntValueMax));
        limited.GetComponent<IntValueToIntValueMax>().sourceObject = max.gameObject;
        var change = Shell.Add<IntValueDifference>(d => d.sourceObject = limited.gameObject, null, typeof(IntValue));
        // The range runs from eased - 0.3 to 10 + 0.3, and length is their difference, 10.6 -
        // eased, rounded.
        var range = Shell.Add<FloatValuesToRange>(r => (r.minFloatObject, r.maxFloatObject, r.padding) = (eased.gameObject, doubled.gameObject, 0.3f), null, typeof(FloatRangeComponent));
        var length = Shell.Add<RangeToIntValue>(r => r.rangeObject = range.gameObject, null, typeof(IntValue));
        // The curve's two keys have equal tangents, so its midpoint at distance 5 is 0.5.
        var curve = Shell.Add<MapValueWithCurve>(m => (m.inputObject, m.curve) = (distance.gameObject, new AnimationCurve(new Keyframe(0, 0, 0.1f, 0.1f), new Keyframe(10, 1, 0.1f, 0.1f))), null, typeof(FloatValue));

        limited.GetComponent<IntValue>().value = 9;
        FrameLoop.Seconds(0.5f);
        Assert.Equal((5f, 10f, 0.5f), (distance.GetComponent<FloatValue>().value, doubled.GetComponent<FloatValue>().value, curve.GetComponent<FloatValue>().value));
        float easedValue = eased.GetComponent<FloatValue>().value;
        Assert.InRange(easedValue, 2.9f, 3.2f);
        Assert.Equal(4, limited.GetComponent<IntValue>().value);
        Assert.Equal(0, change.GetComponent<IntValue>().value);
        Assert.Equal(easedValue - 0.3f, range.GetComponent<FloatRangeComponent>().range.min, 3);
        Assert.Equal(10.3f, range.GetComponent<FloatRangeComponent>().range.max, 3);
        Assert.Equal(Mathf.RoundToInt(10.6f - easedValue), length.GetComponent<IntValue>().value);

        max.value = 6;
        // Raising the max to 6 lets the value reach 6, a change of 2 from 4 on this frame, then 0
        // once it stays.
        limited.GetComponent<IntValue>().value = 6;
        FrameLoop.Frame();
        Assert.Equal(2, change.GetComponent<IntValue>().value);
        FrameLoop.Seconds(1);
        Assert.Equal((5f, 0), (eased.GetComponent<FloatValue>().value, change.GetComponent<IntValue>().value));
    }

    [Fact]
    public void ATrueConditionPlaysItsSoundRequestsTheActionOnceAndFinishesTheCut()
    {
        var loop = Sound("loop");
        DefaultBoolValue done = null;
        Shell.Start(level1: cut =>
        {
            done = Shell.Add<DefaultBoolValue>(cut, typeof(BoolValue), typeof(GameplayConditionToSound));
            done.GetComponent<GameplayConditionToSound>().sound = loop;
            cut.AddComponent<SceneFinishedState>();
            // The same bool that drives the sound also finishes the cut.
            cut.AddComponent<GameplayConditionToSceneFinished>().source = done.gameObject;
            Shell.Add("Level 1 Cut 2", null, typeof(GameScene));
        });
        var action = Shell.Add<ActionState>(null);
        // maxFinishCount 1 limits requests to an action that has finished fewer than one time.
        Shell.Add<GameplayConditionToActionRequest>(r => (r.sourceObject, r.targetActionObject, r.maxFinishCount) = (done.gameObject, action.gameObject, 1), null);
        FrameLoop.Frame();
        Assert.Null(Playing(loop));
        Assert.Equal(ActionState.State.Idle, action.state);

        done.isTrue = true;
        FrameLoop.Frame();
        Assert.NotNull(Playing(loop));
        Assert.Equal(ActionState.State.Requested, action.state);
        (action.state, action.finishCount) = (ActionState.State.Idle, 1);
        FrameLoop.Frames(3);
        Assert.Equal(ActionState.State.Idle, action.state);
        Assert.Equal("Level 1 Cut 2", Shell.Scene.name);
        // The loop sound belongs to the finished cut and stops once the next cut is entered.
        Assert.Null(Playing(loop));
    }
}
