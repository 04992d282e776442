using System.Linq;
using Playables.Bezier;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// <summary>
/// A pipe network as a level scene holds it: the group root with the line and wall simulations,
/// and channels drawn as Bezier curves that the game subdivides into lines.
/// </summary>
static class Pipes
{
    public static GameObject root;

    public static void Start()
    {
        PlayerPrefs.DeleteAll();
        GameHost.Start();
        FrameLoop.Frames(60);
        root = new GameObject("Pipes");
        root.AddComponent<LineSimulation>();
        root.AddComponent<Fluid1DLineSimulation>().simulationSettings = ScriptableObject.CreateInstance<Fluid1DSimulationSettingsAsset>();
        root.AddComponent<LineNormalSimulation>().settingsAsset = ScriptableObject.CreateInstance<NormalPhysicsLineSimulationSettingsAsset>();
    }

    public static GameObject Channel(string name, Vector2 from, Vector2 to, params GameObject[] outputs)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.SetParent(root.transform, false);
        var curve = go.AddComponent<BezierCurve3D>();
        curve.points.Add(new BezierCurve3DPoint { position = from, outHandle = Vector2.Lerp(from, to, 1 / 3f) });
        curve.points.Add(new BezierCurve3DPoint { position = to, inHandle = Vector2.Lerp(from, to, 2 / 3f) });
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
        go.SetActive(true);
        return go;
    }

    public static Fluid1DCell Cell(GameObject channel, int index) => channel.GetComponent<Fluid1D>().cell[index];
}

public class WorldFluidTests
{
    [Fact]
    public void FluidFlowsFromTheSourceIntoTheOpenBranchesOnly()
    {
        Pipes.Start();
        var open = Pipes.Channel("Open", new Vector2(10, 0), new Vector2(20, 5));
        var closed = Pipes.Channel("Closed", new Vector2(10, 0), new Vector2(20, -5));
        closed.GetComponent<ChannelOpenState>().isInputOpen = false;
        var source = Pipes.Channel("Source", Vector2.zero, new Vector2(10, 0), open, closed);
        source.GetComponent<Fluid1D>().pressurePoolStart.pressure = 60000;
        FrameLoop.Seconds(1);

        Assert.True(Pipes.Cell(open, 0).velocity > 1);
        Assert.All(closed.GetComponent<Fluid1D>().cell, c => Assert.Equal(0, c.y));
    }

    [Theory]
    [InlineData(10000, 10500, 11000)]
    [InlineData(30000, 30000, 30000)]
    public void LostPressureIsRefilledTowardsTheTargetAtUpToTheMaximumSpeed(float pressure, float min, float max)
    {
        Pipes.Start();
        var channel = Pipes.Channel("Channel", Vector2.zero, new Vector2(10, 0));
        var fluid = channel.GetComponent<Fluid1D>();
        fluid.pressurePoolStart.pressure = fluid.pressurePoolEnd.pressure = pressure;
        FrameLoop.Seconds(1);

        Assert.InRange(fluid.cell.AsArray().Average(c => c.x), min, max);
    }
}
