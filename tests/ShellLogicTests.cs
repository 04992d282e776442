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
    /// <summary>Starts the game; <paramref name="level1"/> adds objects to Level 1's scene as its file would hold them.</summary>
    public static void Start(Action<GameObject> level1 = null, Action beforeLoad = null)
    {
        PlayerPrefs.DeleteAll();
        GameHost.Start();
        beforeLoad?.Invoke();
        if (level1 != null)
        {
            SceneManager.RegisterScene(1, "Level 1", () =>
            {
                var scene = new GameObject("Level 1");
                scene.SetActive(false);
                scene.AddComponent<GameScene>();
                scene.AddComponent<EntryPointMarker>();
                scene.AddComponent<EntryPointAddressComponent>().address = new EntryPointAddress { localId = 0, sceneId = 1 };
                level1(scene);
            });
        }
        for (int i = 0; i < 300 && !InGame; i++) FrameLoop.Frame();
        Assert.True(InGame);
    }

    static bool InGame => Object.FindObjectOfType<ObjectFSM>()?.currentState?.name == "Ingame";

    public static GameScene Scene => FirstInstance<GameSceneManager>.Object.rootScene.currentScene;

    /// <summary>A new object (under <paramref name="parent"/>) with the given components.</summary>
    public static GameObject Add(string name, GameObject parent, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent) go.transform.SetParent(parent.transform, false);
        foreach (var type in components) go.AddComponent(type);
        return go;
    }

    public static T Add<T>(GameObject parent, params Type[] more) where T : Component
        => Add(typeof(T).Name, parent, more.Prepend(typeof(T)).ToArray()).GetComponent<T>();
}

public class ShellLogicTests
{
    [Fact]
    public void D1_ConditionsGroupedLatchedDelayedAndInvertedDriveTheirConsumers()
    {
        Shell.Start();
        var count = Shell.Add<IntValue>(null);
        var enough = Shell.Add<Condition_CompareIntValue>(null, typeof(BoolValue));
        enough.value1Source = count.gameObject;
        enough.value2 = 3;
        enough.compareType = Condition_CompareIntValue.CompareType.GreaterOrEqual;
        var always = Shell.Add<DefaultBoolValue>(null, typeof(BoolValue));
        always.isTrue = true;
        var door = Shell.Add("Door", null);
        var group = Shell.Add<GameplayConditionGroup>(null, typeof(BoolValue), typeof(BoolValueLatch), typeof(GameplayConditionToGameObjectActiveState));
        group.sources = new List<GameObject> { enough.gameObject, always.gameObject };
        group.GetComponent<GameplayConditionToGameObjectActiveState>().targetObject = door;
        var inverted = Shell.Add<Condition_CompareIntValue>(null, typeof(BoolValue), typeof(BoolValueInverter), typeof(GameplayConditionToFloat), typeof(FloatValue));
        inverted.value1Source = count.gameObject;
        inverted.value2 = 3;
        inverted.compareType = Condition_CompareIntValue.CompareType.GreaterOrEqual;
        inverted.GetComponent<GameplayConditionToFloat>().boolObject = inverted.gameObject;
        var delayed = Shell.Add<BoolValueDelayed>(null, typeof(BoolValue));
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
        Shell.Start();
        var running = Shell.Add<DefaultBoolValue>(null, typeof(BoolValue));
        running.isTrue = true;
        var watch = Shell.Add<Stopwatch>(null, typeof(FloatValue), typeof(StopwatchSelectSpeed));
        watch.GetComponent<StopwatchSelectSpeed>().boolObject = running.gameObject;
        var timer = Shell.Add<TimeCounter>(null, typeof(TimeCounterToIntValue), typeof(IntValue));
        timer.tickInterval = 0.25f;
        var two = Shell.Add<IntValue>(null);
        two.value = 2;
        var doubled = Shell.Add<DoMath>(null, typeof(IntValue));
        var sum = Shell.Add<DoMath>(null, typeof(FloatValue));
        (sum.sourceObject1, sum.sourceObject2, sum.operation) = (doubled.gameObject, watch.gameObject, DoMath.Operation.Add);
        (doubled.sourceObject1, doubled.sourceObject2, doubled.operation) = (timer.gameObject, two.gameObject, DoMath.Operation.Multiply);
        var hundred = Shell.Add<IntValue>(null);
        hundred.value = 100;
        var mapped = Shell.Add<MapValue>(null, typeof(ValueMappingComponent), typeof(ValueMappingComponentSource), typeof(FloatValue));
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
}
