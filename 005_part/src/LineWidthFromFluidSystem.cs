/*
 * Widens each line sample by a base width from widthStartToEnd along the line. It also adds one
 * unit per overPressurePerWidthUnit of pressure above defaultPressure, never adding less than
 * zero. The parallel job is completed before returning.
 */
using UnityEngine;
using Unity.Jobs;
using Unity.Collections;
using Unity.Mathematics;
using Debug = UnityEngine.Debug;

public class LineWidthFromFluidSystem : SimpleSystem<LineWidthFromFluid>
{
    protected override void OnUpdateInstance(LineWidthFromFluid obj)
    {
        var lineWidth = obj.GetComponent<LineWidth>();
        var fluid = obj.GetComponent<Fluid1D>();
        var graph = obj.GetComponent<GraphNode>();

        var count = lineWidth.widths.Length;

        var job = new Job
        {
            settings = obj.settings,
            widths = lineWidth.widths,
            fluidCells = fluid.interpolatedCell,
            outFluidCell = graph.openOutputObjects.Count > 0 ? 
                    graph.openOutputObjects[0].GetComponent<Fluid1D>().interpolatedCell[0] : 
                    fluid.interpolatedCell[fluid.interpolatedCell.Length - 1]
        };

        var handle = job.Schedule(count, 32);
        handle.Complete();
    }

    struct Job : IJobParallelFor
    {
        public NativeArray<float2> fluidCells;
        public NativeArray<float> widths;
        public LineWidthFromFluid.LineFluidWidthSettings settings;
        public float2 outFluidCell;

        public void Execute(int index)
        {
            // Fraction along the line that never reaches 1: with 10 widths, index 9 gives 0.9.
            var t = Mathf.InverseLerp(0, widths.Length, index);
            var widthT = FloatRangeUtils.GetValue(settings.widthStartToEnd, t);

            var cell = (Fluid1DCell)(index == fluidCells.Length ? outFluidCell : fluidCells[index]);

            // Example: default 10000, per unit 5000, pressure 20000 gives 2; lower pressure gives
            // a negative value that eats into the base width.
            var pressure = MathUtils.InverseLerpUnclamped(settings.defaultPressure, settings.defaultPressure + settings.overPressurePerWidthUnit, cell.pressure);

            // Adds rather than assigns, building on values such as the zero written by
            // LineWidthReset.
            widths[index] += Mathf.Max(0, widthT + pressure);
        }
    }
}
