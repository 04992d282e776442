/*
 * Registers the Bezier curve and line length systems as one group, which SetupSceneSystems nests
 * as a single system.
 */
using Playables.Bezier;

public class BaseLineSystems : UpdateSystemGroup
{
    public BaseLineSystems()
    {
        AddSystem<GraphNode.Sys>();
        AddSystem<BezierCurveAutoZ.Sys>();
        AddSystem<BezierCurveLength.Sys>();
        AddSystem<SubdivideBezierCurve.Systems>();

        AddSystem<LineLength.InitCountFromLineSys>();
        AddSystem<LineLength.UpdateLineLengthSystem>();
        AddSystem<LineLengthToPhysics1DWorldExtents.Sys>();
    }
}
