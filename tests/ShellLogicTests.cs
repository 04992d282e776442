using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Starts the game as the host does, plays it into Level 1 and builds scene objects in code.</summary>
static class ShellWorld
{
    /// <summary>
    /// Starts the game on the device (saved preferences, screen, platform) <paramref name="device"/> sets; <paramref name="baseScene"/> adds to
    /// scene 0 once it is built, before the first load; <paramref name="level1"/> adds to Level 1's scene.
    /// </summary>
    public static void Start(Action<GameObject> level1 = null, Action baseScene = null, Action device = null)
    {
        PlayerPrefs.DeleteAll();
        GameHost.Start();
        device?.Invoke();
        if (level1 != null)
        {
            SceneManager.RegisterScene(1, "Level 1", () =>
            {
                // A scene file holds its cuts active: the setup gathers their state handlers, then hides them.
                var scene = new GameObject("Level 1");
                scene.AddComponent<GameScene>();
                scene.AddComponent<EntryPointMarker>();
                scene.AddComponent<EntryPointAddressComponent>().address = new EntryPointAddress { localId = 0, sceneId = 1 };
                level1(scene);
            });
        }
        for (int i = 0; i < 10 && !Object.FindObjectOfType<Game>(); i++) FrameLoop.Frame();
        baseScene?.Invoke();
        for (int i = 0; i < 300 && !InGame; i++) FrameLoop.Frame();
        Assert.True(InGame);
    }

    static bool InGame => Object.FindObjectOfType<ObjectFSM>()?.currentState?.name == "Ingame";

    public static Camera Camera => Object.FindObjectOfType<GameCameraManager>().cam;

    public static GameScene Scene => FirstInstance<GameSceneManager>.Object.rootScene.currentScene;

    /// <summary>A new object (under <paramref name="parent"/>) with the given components, enabled once all are on.</summary>
    public static GameObject Add(string name, GameObject parent, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent) go.transform.SetParent(parent.transform, false);
        go.SetActive(false);
        foreach (var type in components) go.AddComponent(type);
        go.SetActive(true);
        return go;
    }

    public static T Add<T>(GameObject parent, params Type[] more) where T : Component
        => Add(typeof(T).Name, parent, more.Prepend(typeof(T)).ToArray()).GetComponent<T>();

    /// <summary>As a scene file loads it: the components get their fields before they are enabled.</summary>
    public static T Add<T>(Action<T> set, GameObject parent, params Type[] more) where T : Component
    {
        var go = Add(typeof(T).Name, parent);
        go.SetActive(false);
        foreach (var type in more.Prepend(typeof(T))) go.AddComponent(type);
        set(go.GetComponent<T>());
        go.SetActive(true);
        return go.GetComponent<T>();
    }
}

public class ShellLogicTests
{
    [Fact]
    public void D1_ConditionsGroupedLatchedDelayedAndInvertedDriveTheirConsumers()
    {
        ShellWorld.Start();
        var count = ShellWorld.Add<IntValue>(null);
        var enough = ShellWorld.Add<Condition_CompareIntValue>(null, typeof(BoolValue));
        enough.value1Source = count.gameObject;
        enough.value2 = 3;
        enough.compareType = Condition_CompareIntValue.CompareType.GreaterOrEqual;
        var always = ShellWorld.Add<DefaultBoolValue>(null, typeof(BoolValue));
        always.isTrue = true;
        var door = ShellWorld.Add("Door", null);
        var group = ShellWorld.Add<GameplayConditionGroup>(null, typeof(BoolValue), typeof(BoolValueLatch), typeof(GameplayConditionToGameObjectActiveState));
        group.sources = new List<GameObject> { enough.gameObject, always.gameObject };
        group.GetComponent<GameplayConditionToGameObjectActiveState>().targetObject = door;
        var inverted = ShellWorld.Add<Condition_CompareIntValue>(null, typeof(BoolValue), typeof(BoolValueInverter), typeof(GameplayConditionToFloat), typeof(FloatValue));
        inverted.value1Source = count.gameObject;
        inverted.value2 = 3;
        inverted.compareType = Condition_CompareIntValue.CompareType.GreaterOrEqual;
        inverted.GetComponent<GameplayConditionToFloat>().boolObject = inverted.gameObject;
        var delayed = ShellWorld.Add<BoolValueDelayed>(null, typeof(BoolValue));
        delayed.sourceObject = enough.gameObject;
        delayed.delay = 0.5f;

        FrameLoop.Frame();
        Assert.False(door.activeSelf);
        Assert.Equal(1, inverted.GetComponent<FloatValue>().value);

        count.value = 3;
        FrameLoop.Frame();
        Assert.True(door.activeSelf);
        Assert.Equal(0, inverted.GetComponent<FloatValue>().value);
        Assert.False(delayed.GetComponent<BoolValue>().isTrue);
        FrameLoop.Seconds(0.6f);
        Assert.True(delayed.GetComponent<BoolValue>().isTrue);

        count.value = 0;
        FrameLoop.Frame();
        Assert.False(enough.GetComponent<BoolValue>().isTrue);
        Assert.False(delayed.GetComponent<BoolValue>().isTrue);
        Assert.True(door.activeSelf);
    }

    [Fact]
    public void D2_StopwatchTimerDoMathAndMapsFollowTime()
    {
        ShellWorld.Start();
        var running = ShellWorld.Add<DefaultBoolValue>(null, typeof(BoolValue));
        running.isTrue = true;
        var watch = ShellWorld.Add<Stopwatch>(null, typeof(FloatValue), typeof(StopwatchSelectSpeed));
        watch.GetComponent<StopwatchSelectSpeed>().boolObject = running.gameObject;
        var timer = ShellWorld.Add<TimeCounter>(null, typeof(TimeCounterToIntValue), typeof(IntValue));
        timer.tickInterval = 0.25f;
        var two = ShellWorld.Add<IntValue>(null);
        two.value = 2;
        var doubled = ShellWorld.Add<DoMath>(null, typeof(IntValue));
        var sum = ShellWorld.Add<DoMath>(null, typeof(FloatValue));
        (sum.sourceObject1, sum.sourceObject2, sum.operation) = (doubled.gameObject, watch.gameObject, DoMath.Operation.Add);
        (doubled.sourceObject1, doubled.sourceObject2, doubled.operation) = (timer.gameObject, two.gameObject, DoMath.Operation.Multiply);
        var hundred = ShellWorld.Add<IntValue>(null);
        hundred.value = 100;
        var mapped = ShellWorld.Add<MapValue>(null, typeof(ValueMappingComponent), typeof(ValueMappingComponentSource), typeof(FloatValue));
        mapped.inputObject = watch.gameObject;
        mapped.GetComponent<ValueMappingComponentSource>().outputMaxObject = hundred.gameObject;

        FrameLoop.Seconds(0.6f);
        float time = watch.GetComponent<FloatValue>().value;
        Assert.InRange(time, 0.55f, 0.65f);
        Assert.Equal(3, timer.GetComponent<IntValue>().value);
        Assert.Equal(6, doubled.GetComponent<IntValue>().value);
        Assert.Equal(6 + time, sum.GetComponent<FloatValue>().value, 4);
        Assert.Equal(time * 100, mapped.GetComponent<FloatValue>().value, 3);

        running.isTrue = false;
        FrameLoop.Seconds(0.2f);
        Assert.InRange(watch.GetComponent<FloatValue>().value, time - 0.25f, time - 0.15f);
    }

    [Fact]
    public void C1_BaseZoomFromTheScreenSizeAndASpringZoomSetTheOrthoSizeAndViewport()
    {
        FloatValue gameplay = null;
        ShellWorld.Start(baseScene: () =>
        {
            var camera = ShellWorld.Camera.gameObject;
            camera.AddComponent<CameraZoom>();
            camera.AddComponent<CameraZoomWorldSettings>();
            camera.AddComponent<CameraOrthoSizeFromZoom>();
            var config = ScriptableObject.CreateInstance<CameraZoomConfig>();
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
            gameplay = ShellWorld.Add<FloatValue>(null);
            var toZoom = camera.AddComponent<FloatValueToZoom>();
            (toZoom.floatValueObject, toZoom.zoomRange) = (gameplay.gameObject, new FloatRange(1, 2));
        });
        // 1920x1080 at 96 dpi: the smaller side is 11.25 inches, a tablet.
        var cam = ShellWorld.Camera;
        Assert.Equal(1.5f, cam.GetComponent<CameraZoom>().baseZoom);
        Assert.Equal(14.0625f / 1.5f, cam.orthographicSize, 4);
        var view = FirstInstance<CameraGroup>.Object.viewport.viewRect.rectangle;
        Assert.Equal(2 * 14.0625f / 1.5f, view.height, 3);
        Assert.Equal(view.height * 16 / 9, view.width, 3);

        gameplay.value = 1;
        FrameLoop.Frames(3);
        float zoom = cam.GetComponent<CameraZoom>().zoom;
        Assert.InRange(zoom, 1.01f, 1.9f);
        FrameLoop.Seconds(1);
        Assert.Equal(2, cam.GetComponent<CameraZoom>().zoom, 2);
        Assert.Equal(14.0625f / 3, cam.orthographicSize, 2);
    }

    [Fact]
    public void C2_TheCameraFollowsWeightedTargetsAPositionScreenSlotsAndTheSceneAngle()
    {
        ShellWorld.Start(baseScene: () => ShellWorld.Camera.gameObject.AddComponent<Rotation2D>());
        var camera = ShellWorld.Camera.transform;
        var group = ShellWorld.Add<GameCameraWeightedTargetGroup>(null, typeof(CameraReferenceObject));
        group.GetComponent<CameraReferenceObject>().targetCamera = camera.gameObject;
        ShellWorld.Add<GameCameraWeightedTarget>(group.gameObject).weight = 1;
        var followed = ShellWorld.Add<GameCameraWeightedTarget>(group.gameObject);
        (followed.weight, followed.targetObject) = (3, ShellWorld.Add("Target", null));
        followed.targetObject.transform.position = new Vector3(4, 8, 0);
        FrameLoop.Frame();
        Assert.Equal(new Vector3(3, 6, 0), camera.position);

        group.gameObject.SetActive(false);
        var position = ShellWorld.Add<ApplyPositionToCamera>(null, typeof(CameraReferenceObject), typeof(Position2D));
        position.GetComponent<CameraReferenceObject>().targetCamera = camera.gameObject;
        position.GetComponent<Position2D>().position = new Vector2(-5, 1);
        FrameLoop.Frame();
        Assert.Equal(new Vector3(-5, 1, 0), camera.position);

        // A slot is a viewport width (ortho size 5 at 16:9) plus the padding: 20 units.
        position.gameObject.SetActive(false);
        var walker = ShellWorld.Add("Walker", null);
        walker.transform.position = new Vector3(25, 3, 0);
        var body = ShellWorld.Add<Rigidbody2D>(walker);
        body.velocity = new Vector2(4, 0);
        ShellWorld.Add<CameraSlotMovement>(slots =>
        {
            (slots.targetObject, slots.padding, slots.yPos) = (walker, 20 - 2 * 5 * 16f / 9, 2);
            slots.GetComponent<SlowDownOnCameraSlotChange>().multiplier = 0.5f;
        }, null, typeof(SlowDownOnCameraSlotChange));
        Assert.Equal(new Vector3(20, 2, 0), camera.position);
        walker.transform.position = new Vector3(45, 3, 0);
        FrameLoop.Frame();
        Assert.Equal(new Vector3(40, 2, 0), camera.position);
        Assert.Equal(2, body.velocity.x, 3);

        var angle = ShellWorld.Add<CameraRotationFromSceneAngle>(null, typeof(GameSceneReference), typeof(SetCameraRotation));
        angle.GetComponent<GameSceneReference>().sceneObject = FirstInstance<GameSceneManager>.Object.rootScene.gameObject;
        FirstInstance<GameSceneManager>.Object.rootScene.GetComponent<SceneState_Angle>().angle = 30;
        FrameLoop.Frame();
        Assert.Equal(-30, Mathf.DeltaAngle(0, camera.eulerAngles.z), 3);
    }

    static SoundDefinition Sound(string name)
    {
        var sound = ScriptableObject.CreateInstance<SoundDefinition>();
        sound.name = name;
        sound.clips = new List<AudioClip> { AudioClip.Create(name, 441000, 1, 44100, false) };
        return sound;
    }

    static SoundInstance Playing(SoundDefinition sound) =>
        Object.FindObjectsOfType<SoundInstance>().SingleOrDefault(s => s.definition == sound && s.audioSource.isPlaying);

    [Fact]
    public void D5_EnteringAndLeavingACutRunItsSceneActions()
    {
        SoundDefinition enterSound = Sound("enter"), leaveSound = Sound("leave"), atmo = Sound("atmo");
        GameObject door = null;
        ActionState action = null;
        ShellWorld.Start(level1: cut =>
        {
            cut.AddComponent<SceneFinishedState>();
            door = ShellWorld.Add("Door", cut);
            door.SetActive(false);
            var show = cut.AddComponent<EnterScene_SetObjectActiveState>();
            (show.targetObject, show.activeState) = (door, true);
            cut.AddComponent<EnterScene_PlaySound>().sound = enterSound;
            cut.AddComponent<EnterScene_SetAtmo>().sound = atmo;
            cut.AddComponent<LeaveScene_PlaySound>().sound = leaveSound;
            var next = ShellWorld.Add("Level 1 Cut 2", null, typeof(GameScene));
            action = ShellWorld.Add<ActionState>(next);
            next.AddComponent<EnterScene_RequestAction>().targetObject = action.gameObject;
        });
        Assert.True(door.activeSelf);
        Assert.NotNull(Playing(enterSound));
        Assert.NotNull(Playing(atmo));
        Assert.Null(Playing(leaveSound));
        Assert.Equal(ActionState.State.Idle, action.state);

        ShellWorld.Scene.GetComponent<SceneFinishedState>().waitingForFinish = true;
        FrameLoop.Frames(3);
        Assert.Equal("Level 1 Cut 2", ShellWorld.Scene.name);
        Assert.Equal(ActionState.State.Requested, action.state);
        Assert.NotNull(Playing(leaveSound));
        Assert.Null(Playing(enterSound));
    }

    [Fact]
    public void D6_SceneScriptsAreUpdatedEveryFrameWhileTheirCutIsOn()
    {
        UpdatableSceneScript_StreamMigrateSaveAngle script = null;
        ShellWorld.Start(level1: cut =>
        {
            cut.AddComponent<SceneState_Angle>().getAngleFromParent = false;
            script = ShellWorld.Add<UpdatableSceneScript_StreamMigrateSaveAngle>(s =>
            {
                s.GetComponent<GameSceneReference>().sceneObject = cut;
                s.group1Object = ShellWorld.Add("Group 1", s.gameObject);
                s.group2Object = ShellWorld.Add("Group 2", s.gameObject);
                s.group1DirectionObject = ShellWorld.Add<Direction2D>(s.gameObject).gameObject;
                s.group2DirectionObject = ShellWorld.Add<Direction2D>(s.gameObject).gameObject;
                s.group1DirectionObject.GetComponent<Direction2D>().direction = Vector2.left;
                s.group2DirectionObject.GetComponent<Direction2D>().direction = Vector2.up;
                ShellWorld.Add("Walker", s.group1Object);
            }, cut, typeof(GameSceneReference));
        });
        var angle = ShellWorld.Scene.GetComponent<SceneState_Angle>();
        Assert.Equal(180, angle.angle, 3);

        ShellWorld.Add("Walker", script.group2Object);
        ShellWorld.Add("Walker", script.group2Object);
        FrameLoop.Frame();
        Assert.Equal(90, angle.angle, 3);
    }

    [Fact]
    public void D7_FrameTickPhysicsLimitsTheGameFpsWhileInGameAndTicksAtTheTickRate()
    {
        ShellWorld.Start(level1: cut => cut.AddComponent<SceneState_PhysicsFrequency>());
        var tick = FirstInstance<FrameTickManager>.Object;
        FrameLoop.Frame();
        // 24 ticks a second on a 60 Hz display: every second refresh, 30 frames a second.
        Assert.Equal((30, 2), (Application.targetFrameRate, QualitySettings.vSyncCount));
        FrameLoop.frameTime = 1f / Application.targetFrameRate;
        int ticks = 0, start = tick.tickCount;
        for (int i = 0; i < 30; i++)
        {
            FrameLoop.Frame();
            ticks += tick.isTick ? 1 : 0;
        }
        Assert.Equal(ticks, tick.tickCount - start);
        Assert.InRange(ticks, 24, 30);
        Assert.Equal(1f / 24, SpriteAnimationTickTime.deltaTime);

        ObjectFSMUtils.ChangeToState(Object.FindObjectOfType<ObjectFSM>().transform.Find("Menu").gameObject);
        FrameLoop.Frames(2);
        Assert.Equal((60, 1), (Application.targetFrameRate, QualitySettings.vSyncCount));
    }
}
