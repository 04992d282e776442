/*
 * Tests frame ticks: TimeManagerSystem publishes the manager's time, a FrameTickSystem updates its
 * objects only when a manager reports a tick, and debug keys switch between automatic and manual
 * updates.
 */
using System;
using UnityEngine;
using Xunit;
using Mode = FrameTickManager.UpdateMode;

public class FrameTickTests : IDisposable
{
    public class Ticked : AutoSystemData<Ticked> { }
    class CountingTickSystem : FrameTickSystem<Ticked>
    {
        public int count;
        protected override void OnUpdateInstance(Ticked obj) => count++;
    }
    readonly FrameTickDebugInputSystem debugInput = new FrameTickDebugInputSystem();
    public FrameTickTests()
    {
        FrameLoop.Reset();
        TimeManager.frameTickTime = 0;
    }
    public void Dispose() => Application.isEditor = false;
    static FrameTickManager NewManager() => new GameObject().AddComponent<FrameTickManager>();
    /// <summary>
    /// The key is held for exactly one debug input update, then released before a frame advances,
    /// so each call is a single tap.
    /// </summary>
    void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        debugInput.OnUpdate();
        Input.SetKey(key, false);
        FrameLoop.Frame();
    }
    [Fact]
    public void TimeManagerPublishesTheTickTime()
    {
        NewManager().time = 2.5f;
        new SystemsPool().GetOrCreateSystem<TimeManagerSystem>().OnUpdate();
        Assert.Equal(2.5f, TimeManager.frameTickTime);
    }
    [Theory]
    [InlineData(false, false, 0)]
    [InlineData(true, false, 0)]
    [InlineData(true, true, 1)]
    public void TickSystemRunsOnlyOnTickFrames(bool hasManager, bool isTick, int expectedRuns)
    {
        // Without a manager, or on a frame that isn't a tick, the one Ticked object is not
        // updated.
        new GameObject().AddComponent<Ticked>();
        if (hasManager) NewManager().isTick = isTick;
        var system = new SystemsPool().GetOrCreateSystem<CountingTickSystem>();
        system.OnUpdate();
        Assert.Equal(expectedRuns, system.count);
    }
    [Fact]
    public void EditorKeysStepFastForwardAndEscape()
    {
        Application.isEditor = true;
        var m = NewManager();
        // In the editor T enters manual mode, and F fast-forwards at time scale 5 in auto mode; a
        // keyless update then sets blockEscape. T ends fast forward at scale 1 in manual mode, and
        // a further T requests a skipped frame. Escape followed by a keyless update returns to
        // auto and clears blockEscape.
        Press(KeyCode.T);
        Assert.Equal(Mode.Manual, m.updateMode);
        Press(KeyCode.F);
        Assert.Equal((Mode.Auto, true, 5f), (m.updateMode, m.fastForward, Time.timeScale));
        debugInput.OnUpdate();
        Assert.True(m.blockEscape);
        Press(KeyCode.T);
        Assert.Equal((Mode.Manual, false, 1f, false), (m.updateMode, m.fastForward, Time.timeScale, m.skipFrame));
        Press(KeyCode.T);
        Assert.Equal((true, true), (m.skipFrame, m.blockEscape));
        Press(KeyCode.Escape);
        debugInput.OnUpdate();
        Assert.Equal((Mode.Auto, false), (m.updateMode, m.blockEscape));
    }
    [Fact]
    public void OutsideTheEditorKeysOnlyUpdateBlockEscape()
    {
        Application.isEditor = false;
        var m = NewManager();
        m.updateMode = Mode.Manual;
        // Outside the editor T and Escape leave mode and skipFrame alone, and only blockEscape
        // ends up true.
        Press(KeyCode.T);
        Press(KeyCode.Escape);
        Assert.Equal((Mode.Manual, false, true), (m.updateMode, m.skipFrame, m.blockEscape));
    }
}
