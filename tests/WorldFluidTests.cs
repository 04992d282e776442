/*
 * Tests that build small pipe networks in a running game and check how fluid, line widths, pointer
 * drags and 1D bodies behave after a set number of frames or seconds. Each test first calls
 * Pipes.Start, which resets saved preferences, starts the game, and then puts a fresh group root
 * in the static root field. Channel parents to that root, so Start must run before any Channel
 * call. Tests then add channels, bodies and input objects, advance time through FrameLoop, and
 * assert on component state.
 */
using System.Linq;
using Playables.Bezier;
using Playables.LineMeshGenerator;
using UnityEngine;
using Xunit;

/// <summary>
/// A pipe network as a level scene holds it: the group root with the line and wall simulations,
/// and channels drawn as Bezier curves that the game subdivides into lines.
/// </summary>
static class Pipes
{
    /// <summary>
    /// The group root that each Start call replaces. Channel parents new channels to it, and tests
    /// pass it to Fluid1DGroupTarget as the group that waves and input act on.
    /// </summary>
    public static GameObject root;

    /// <summary>
    /// Starts the game from its first scene and plays until Level 1 is entered.
    /// </summary>
    public static void StartGame()
    {
        // Deleting all preferences before the game starts keeps values saved by an earlier test
        // from carrying into this one.
        PlayerPrefs.DeleteAll();
        GameHost.Start();
        FrameLoop.Frames(60);
    }

    /// <summary>
    /// Starts the game, then creates a new root holding the line, 1D fluid and normal-physics
    /// simulations. The fluid and normal-physics simulations each get a freshly created settings
    /// asset with default values.
    /// </summary>
    public static void Start()
    {
        StartGame();
        root = new GameObject("Pipes");
        root.AddComponent<LineSimulation>();
        root.AddComponent<Fluid1DLineSimulation>().simulationSettings = ScriptableObject.CreateInstance<Fluid1DSimulationSettingsAsset>();
        root.AddComponent<LineNormalSimulation>().settingsAsset = ScriptableObject.CreateInstance<NormalPhysicsLineSimulationSettingsAsset>();
    }

    /// <summary>
    /// Builds a straight channel from `from` to `to` with the full set of line, fluid, graph, input
    /// and 1D-physics components. The outputs become its graph edges, so a channel built with no
    /// outputs has no outputs of its own.
    /// </summary>
    public static GameObject Channel(string name, Vector2 from, Vector2 to, params GameObject[] outputs)
    {
        var go = new GameObject(name);
        // The object stays inactive while components are added and is activated only once all are
        // in place. Unity does not wake components on an inactive object, so none of them starts
        // before the others it may read exist.
        go.SetActive(false);
        go.transform.SetParent(root.transform, false);
        var curve = go.AddComponent<BezierCurve3D>();
        // Handles placed at one third and two thirds of the way make the cubic Bezier a straight
        // segment traced at even speed. For example, 0 to (10,0) gets its handles at (3.33,0) and
        // (6.67,0).
        curve.points.Add(new BezierCurve3DPoint { position = from, outHandle = Vector2.Lerp(from, to, 1 / 3f) });
        curve.points.Add(new BezierCurve3DPoint { position = to, inHandle = Vector2.Lerp(from, to, 2 / 3f) });
        // The curve is subdivided at a rate of one per unit of length.
        go.AddComponent<SubdivideBezierCurve>().subdivCountPerUnit = 1;
        go.AddComponent<LinePositions>();
        go.AddComponent<LineLength>();
        go.AddComponent<LineTangents>();
        go.AddComponent<LineWidth>();
        go.AddComponent<GraphNode>().outputObjects.AddRange(outputs);
        go.AddComponent<ChannelOpenState>();
        go.AddComponent<Fluid1D>();
        go.AddComponent<Fluid1DSizeFromLine>();
        go.AddComponent<LineSimulationItem>();
        go.AddComponent<LineNormalPhysics>();
        go.AddComponent<LineInputState>();
        go.AddComponent<InputEventCollection>();
        go.AddComponent<ObjectOnLineGroup>();
        go.AddComponent<ObjectOnLineSimulationGroup>();
        go.AddComponent<PhysicsBody1DGroup>();
        go.AddComponent<World1DExtents>();
        go.AddComponent<LineLengthToPhysics1DWorldExtents>();
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// Drags the pointer in a straight line over the given frames, pressed, then lets go.
    /// </summary>
    public static void Drag(Vector2 from, Vector2 to, int frames)
    {
        // The pointer moves to the start point and one frame runs before the button goes down, so
        // the press registers at the start position. Each later frame then moves the pointer
        // 1/frames of the way. With frames = 5 that is 20%, 40% and so on up to 100%. The release
        // is seen on whatever frame the caller runs next.
        Input.mousePosition = Camera.main.WorldToScreenPoint(from);
        FrameLoop.Frame();
        Input.SetMouseButton(0, true);
        for (int i = 1; i <= frames; i++)
        {
            Input.mousePosition = Camera.main.WorldToScreenPoint(Vector2.Lerp(from, to, (float)i / frames));
            FrameLoop.Frame();
        }
        Input.SetMouseButton(0, false);
    }

    /// <summary>
    /// The simplest body that rides a channel: what the 1D physics and the line systems read.
    /// </summary>
    public static GameObject Body(string name, GameObject channel, float position)
    {
        // Both the 1D physics body and Position1D start at the same position. The body is not
        // parented to the channel; it is tied to the channel only through ObjectOnLine.
        var go = new GameObject(name);
        go.AddComponent<PhysicsBody1D>().position = position;
        go.AddComponent<Position1D>().position = position;
        go.AddComponent<PhysicsBody1DInterpolation>();
        go.AddComponent<ObjectOnLine>().lineObject = channel;
        go.AddComponent<Fluid1DCellAtPosition>();
        return go;
    }

    /// <summary>
    /// Lets the fluid of these channels drive the bodies on them.
    /// </summary>
    public static void Carry(params GameObject[] channels)
    {
        // Each channel gets a force buffer plus a fluid-force source, so bodies riding it are
        // pushed by its fluid.
        foreach (var channel in channels)
        {
            channel.AddComponent<ForceBuffer1D>();
            channel.AddComponent<ForceBuffer1DForce_FluidForce>();
        }
    }

    /// <summary>
    /// Indexes the channel's fluid cells directly, with no range check here.
    /// </summary>
    public static Fluid1DCell Cell(GameObject channel, int index) => channel.GetComponent<Fluid1D>().cell[index];
}

public class WorldFluidTests
{
    [Fact]
    public void FluidFlowsFromTheSourceIntoTheOpenBranchesOnly()
    {
        // Source splits into Open and Closed at (10,0). After one second, Open's first cell must
        // move faster than 1, and every cell of Closed must have a y of exactly 0.
        Pipes.Start();
        var open = Pipes.Channel("Open", new Vector2(10, 0), new Vector2(20, 5));
        var closed = Pipes.Channel("Closed", new Vector2(10, 0), new Vector2(20, -5));
        // Closed's input is shut before any frame runs, so at no frame is it open for fluid to
        // enter.
        closed.GetComponent<ChannelOpenState>().isInputOpen = false;
        var source = Pipes.Channel("Source", Vector2.zero, new Vector2(10, 0), open, closed);
        source.GetComponent<Fluid1D>().pressurePoolStart.pressure = 100000;
        FrameLoop.Seconds(1);

        Assert.True(Pipes.Cell(open, 0).velocity > 1);
        Assert.All(closed.GetComponent<Fluid1D>().cell, c => Assert.Equal(0, c.y));
    }

    [Theory]
    [InlineData(10000, 10500, 11000)]
    [InlineData(30000, 30000, 30000)]
    public void LostPressureIsRefilledTowardsTheTargetAtUpToTheMaximumSpeed(float pressure, float min, float max)
    {
        // Both pools are set to the given pressure, and the average x over all cells after one
        // second is checked. Starting at 10000, the average must land between 10500 and 11000.
        // Starting at 30000, it must stay exactly 30000.
        Pipes.Start();
        var channel = Pipes.Channel("Channel", Vector2.zero, new Vector2(10, 0));
        var fluid = channel.GetComponent<Fluid1D>();
        fluid.pressurePoolStart.pressure = fluid.pressurePoolEnd.pressure = pressure;
        FrameLoop.Seconds(1);

        Assert.InRange(fluid.cell.AsArray().Average(c => c.x), min, max);
    }

    [Fact]
    public void PressureWavesRaiseAndLowerThePressureOfEveryCellTogether()
    {
        Pipes.Start();
        var channel = Pipes.Channel("Channel", Vector2.zero, new Vector2(10, 0));
        var fluid = channel.GetComponent<Fluid1D>();
        fluid.pressurePoolStart.pressure = fluid.pressurePoolEnd.pressure = 30000;
        // One frame runs before the waves object is added, so the channel is already set up when
        // the waves first act on the group.
        FrameLoop.Frame();
        var waves = new GameObject("Waves");
        waves.AddComponent<Fluid1DGroupTarget>().targetGroup = Pipes.root;
        waves.AddComponent<FluidPressureWaves>().forces.Add(new FluidPressureWaves.PressureForce { frequency = 1, pressure = 4000 });

        FrameLoop.Seconds(0.5f);
        // With frequency 1 and pressure 4000, every cell after half a second must sit at 30000 +
        // 4000/π, about 31273, within 100. After the full second, every cell must be back at 30000
        // within 100.
        Assert.All(fluid.cell, c => Assert.Equal(30000 + 4000 / Mathf.PI, c.x, 100f));
        FrameLoop.Seconds(0.5f);
        Assert.All(fluid.cell, c => Assert.Equal(30000, c.x, 100f));
    }

    [Theory]
    [InlineData(1, "Up")]
    [InlineData(-1, "Down")]
    public void DraggingPushesTheFluidAndPicksTheBranchAtAFork(float up, string branch)
    {
        // Main forks at (10,0) into Up and Down. The drag runs along Main from (6,0) to just
        // before the fork, ending half a unit above or below the axis.
        Pipes.Start();
        var upBranch = Pipes.Channel("Up", new Vector2(10, 0), new Vector2(15, 5));
        var downBranch = Pipes.Channel("Down", new Vector2(10, 0), new Vector2(15, -5));
        var main = Pipes.Channel("Main", Vector2.zero, new Vector2(10, 0), upBranch, downBranch);
        main.AddComponent<GraphSwitcher>();
        main.AddComponent<GraphFluidSwitcher>();
        var input = new GameObject("Fluid Input");
        input.AddComponent<Fluid1DGroupTarget>().targetGroup = Pipes.root;
        input.AddComponent<FluidLineInput>().influenceRange = new FloatRange(2, 0);
        input.AddComponent<CopyInputEventsToLines>();
        // One frame runs before the drag so the graph and input objects are set up first.
        FrameLoop.Frame();

        Pipes.Drag(new Vector2(6, 0), new Vector2(9.5f, 0.5f * up), 5);

        // The drag must have pushed Main's fluid so that cell 8 moves faster than 10. The
        // switcher's next output, used as an index into the open outputs, must name the branch on
        // the side where the drag ended.
        Assert.True(Pipes.Cell(main, 8).velocity > 10);
        Assert.Equal(branch, main.GetComponent<GraphNode>().openOutputObjects[main.GetComponent<GraphSwitcher>().nextOutput].name);
    }

    [Fact]
    public void AnOpenOutputWithoutAGraphNodeEndsTheGraph()
    {
        // End has a ChannelOpenState but no GraphNode and is not under the root. Main must still
        // list End as its only open output, and must have no open siblings as input.
        Pipes.Start();
        var end = new GameObject("End");
        end.AddComponent<ChannelOpenState>();
        var main = Pipes.Channel("Main", Vector2.zero, new Vector2(10, 0), end);
        FrameLoop.Frame();
        Assert.Equal(new[] { end }, main.GetComponent<GraphNode>().openOutputObjects);
        Assert.Empty(main.GetComponent<GraphNode>().openSiblingsAsInput);
    }

    [Fact]
    public void TheEndsOfALineWithNothingBeyondPushItsBodiesBackOn()
    {
        // Only a line-push force is added, with no fluid force. On a 20-unit channel, bodies 2
        // units in from each end must move inward within five frames: forward at the start and
        // backward at the end.
        Pipes.Start();
        var channel = Pipes.Channel("Channel", Vector2.zero, new Vector2(20, 0));
        channel.AddComponent<ForceBuffer1D>();
        channel.AddComponent<ForceBuffer1DForce_LinePush>();
        var nearStart = Pipes.Body("Start", channel, 2).GetComponent<PhysicsBody1D>();
        var nearEnd = Pipes.Body("End", channel, 18).GetComponent<PhysicsBody1D>();
        FrameLoop.Frames(5);
        Assert.True(nearStart.velocity > 0.1f, $"start: {nearStart.velocity}");
        Assert.True(nearEnd.velocity < -0.1f, $"end: {nearEnd.velocity}");
    }

    [Fact]
    public void WallsSwellWithPressureAndAroundACharacterAndTheMeshFollowsThem()
    {
        Pipes.Start();
        var channel = Pipes.Channel("Channel", Vector2.zero, new Vector2(20, 0));
        // The start pool is at 40000 while the width settings take 20000 as the default pressure,
        // so the channel swells.
        channel.GetComponent<Fluid1D>().pressurePoolStart.pressure = 40000;
        channel.AddComponent<LineWidthReset>();
        channel.AddComponent<LineWidthFromFluid>().settings = new LineWidthFromFluid.LineFluidWidthSettings { defaultPressure = 20000, overPressurePerWidthUnit = 10000 };
        channel.AddComponent<LineSettings_Width>().startToEndWidth = new FloatRange(1, 1);
        var bulge = ScriptableObject.CreateInstance<LineBulgeCurve>();
        // The bulge curve peaks at 1 at the character and falls to 0 two units on either side.
        bulge.pressureCurve = new AnimationCurve(new Keyframe(-2, 0), new Keyframe(0, 1), new Keyframe(2, 0));
        SampledAnimationCurveUtils.Sample(bulge.pressureCurve, bulge.pressureCurveSampled);
        bulge.pressureCurveRange = new FloatRange(-2, 2);
        Pipes.Body("Character", channel, 15).AddComponent<LineBulgeObject>().pressureCurveAsset = bulge;
        var mesh = new GameObject("Channel Mesh");
        mesh.AddComponent<MeshFilter>();
        mesh.AddComponent<GeneratedMeshData>();
        mesh.AddComponent<GenerateLineMesh>().lineObject = channel;
        // The pressure is read from interpolatedCell rather than cell.
        FrameLoop.Frames(3);

        var widths = channel.GetComponent<LineWidth>().widths;
        var pressure = channel.GetComponent<Fluid1D>().interpolatedCell[5].x;
        // A pressure above 25000 means width 5 must exceed 1.5, so the check covers a real swell.
        // For example, 35000 gives 1 + (35000 − 20000) / 10000 = 2.5.
        Assert.True(pressure > 25000);
        Assert.Equal(1 + (pressure - 20000) / 10000, widths[5], 0.001f);
        // At 15, where the character sits, the width must be 3 within 0.05.
        Assert.Equal(3, widths[15], 0.05f);
        // The generated mesh must have two vertices per width sample. Each pair must lie exactly
        // that sample's width apart.
        var vertices = mesh.GetComponent<MeshFilter>().sharedMesh.vertices;
        Assert.Equal(2 * widths.Length, vertices.Length);
        for (int i = 0; i < widths.Length; i++)
            Assert.Equal(widths[i], Vector3.Distance(vertices[2 * i], vertices[2 * i + 1]), 0.001f);
    }

    [Theory]
    [InlineData(0, 0, true)]
    [InlineData(12, 0, false)]
    [InlineData(0, 6, false)]
    public void DraggingThePlugToTheEndOpensTheChannelOutputUnlessTheDragIsOutOfReach(float ahead, float beside, bool opens)
    {
        // The channel is 30 long with its output closed and a plug body at 10. The plug has a
        // spring, an opener that targets the channel, and opener input.
        Pipes.Start();
        var channel = Pipes.Channel("Channel", Vector2.zero, new Vector2(30, 0));
        channel.GetComponent<ChannelOpenState>().isOutputOpen = false;
        channel.AddComponent<LineWidthFadeIn>().enabled = false;
        var plug = Pipes.Body("Plug", channel, 10);
        plug.AddComponent<PhysicsCollider1D>().physicsBodyObject = plug;
        plug.AddComponent<PhysicsSpring1D>();
        plug.AddComponent<SpringTargetToLastCharacter>();
        plug.AddComponent<LineOpener>().targetLineObject = channel;
        plug.AddComponent<LineOpenerInput>();
        var input = new GameObject("Line Input");
        input.AddComponent<Fluid1DGroupTarget>().targetGroup = Pipes.root;
        input.AddComponent<CopyInputEventsToLines>();
        FrameLoop.Frames(10);
        // The output must still be closed after ten idle frames, so any later opening comes from
        // the drag.
        Assert.False(channel.GetComponent<ChannelOpenState>().isOutputOpen);

        // The drag starts at the plug, or too far ahead of it along the channel, or beside it.
        var offset = new Vector2(ahead, beside);
        Pipes.Drag(new Vector2(10, 0) + offset, new Vector2(28, 0) + offset, 30);
        // Thirty frames after release let the plug settle before the checks. When it opens, the
        // output is open, the plug's collider is disabled and the plug lies past 25. In the other
        // two cases none of these hold.
        FrameLoop.Frames(30);

        Assert.Equal(opens, channel.GetComponent<ChannelOpenState>().isOutputOpen);
        Assert.Equal(opens, !plug.GetComponent<PhysicsCollider1D>().enabled);
        Assert.Equal(opens, plug.GetComponent<PhysicsBody1D>().position > 25);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BodiesRideTheFluidAcrossTheJunctionAndLeaveOrWrapAtTheOpenEnd(bool wrap)
    {
        // A rider starts at 8 on Main, with Main's start pool at 100000 and fluid force on all
        // three channels. The riders group either wraps or destroys bodies that leave, and an
        // IntValue on the group serves as the count the test reads.
        Pipes.Start();
        var up = Pipes.Channel("Up", new Vector2(10, 0), new Vector2(15, 5));
        var down = Pipes.Channel("Down", new Vector2(10, 0), new Vector2(15, -5));
        var main = Pipes.Channel("Main", Vector2.zero, new Vector2(10, 0), up, down);
        main.GetComponent<Fluid1D>().pressurePoolStart.pressure = 100000;
        Pipes.Carry(main, up, down);
        var riders = new GameObject("Riders");
        riders.AddComponent<LeavingLineObjects>().groupObject = riders;
        if (wrap) riders.AddComponent<LeavingLineObjectsWrap>();
        else riders.AddComponent<LeavingLineObjectsDestroy>();
        var count = riders.AddComponent<IntValue>();
        var body = Pipes.Body("Rider", main, 8);
        body.transform.SetParent(riders.transform, false);
        body.AddComponent<LineGraphGroupTransfer>();
        body.AddComponent<LineGraphSelectionInput>();

        var visited = new System.Collections.Generic.List<string>();
        // The loop stops as soon as the count turns nonzero, or after 300 frames, so the count
        // check sees exactly the first leave.
        for (int i = 0; i < 300 && count.value == 0; i++)
        {
            FrameLoop.Frame();
            // A destroyed body converts to false under Unity's object test, so after a destroy the
            // line is null and nothing more is recorded.
            var line = body ? body.GetComponent<ObjectOnLine>().lineObject.name : null;
            // A name is appended only when it differs from the last one, so `visited` holds the
            // sequence of lines, not one entry per frame.
            if (line != null && visited.LastOrDefault() != line) visited.Add(line);
        }

        Assert.Equal(1, count.value);
        Assert.Equal(wrap, (bool)body);
        // Both cases expect the rider to go Main then Up. With wrap, it must come back onto Main
        // at a position between -10 and 0.
        Assert.Equal(wrap ? new[] { "Main", "Up", "Main" } : new[] { "Main", "Up" }, visited);
        if (wrap) Assert.InRange(body.GetComponent<PhysicsBody1D>().position, -10, 0);
    }

    [Fact]
    public void ARidingBodyStopsAgainstAFixedOneWithoutOverlapping()
    {
        Pipes.Start();
        // Two bodies of radius 0.5 sit on a 20-unit channel with fluid force and collision
        // enabled.
        var channel = Pipes.Channel("Channel", Vector2.zero, new Vector2(20, 0));
        channel.GetComponent<Fluid1D>().pressurePoolStart.pressure = 100000;
        channel.AddComponent<ObjectOnLineSimulationGroupCollision>();
        Pipes.Carry(channel);
        // Select is lazy, and ToArray runs it here, so both bodies exist before the frames run.
        var bodies = new[] { 2f, 10f }.Select(position =>
        {
            var body = Pipes.Body("Body", channel, position);
            body.AddComponent<PhysicsCollider1D>().physicsBodyObject = body;
            body.AddComponent<Radius>().value = 0.5f;
            return body.GetComponent<PhysicsBody1D>();
        }).ToArray();
        bodies[1].isFixed = true;
        FrameLoop.Seconds(3);

        Assert.Equal(10, bodies[1].position);
        // The fixed body must stay at 10. The rider must stop touching it, at 10 − 0.5 − 0.5 = 9,
        // allowed to fall short by 0.1 and to overlap by at most 0.01.
        Assert.InRange(bodies[0].position, 8.9f, 9.01f);
    }
}
