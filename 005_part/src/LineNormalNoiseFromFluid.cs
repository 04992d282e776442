/*
 * Roughens a line where its fluid pressure is below a threshold. A parallel job adds Perlin noise
 * to each LineNormalOffsets entry, scaled by amplitude and by how far pressure lies below
 * pressureThreshold. Noise is sampled by length along the line and scrolls with time·speed.
 */
using UnityEngine;
using Unity.Jobs;
using Unity.Collections;
using Unity.Mathematics;

public class LineNormalNoiseFromFluid : AutoSystemData<LineNormalNoiseFromFluid>
{
    public float speed = 0;
    public float pressureThreshold = 10000;
    public float amplitude = 0.5f;
    public float scale = 2;

    public class Sys : SimpleSystem<LineNormalNoiseFromFluid>
    {
        struct Job : IJobParallelFor
        {
            public NativeArray<float2> fluidCells;
            public NativeArray<float> normalOffsets;
            public NativeArray<float> lengthsAlongLine;
            public float2 outFluidCell;
            public float pressureThreshold;
            public float amplitude;
            public float scale;
            public float offset;

            public void Execute(int index)
            {
                // The sample whose index equals the cell count has no cell of its own and reads
                // outFluidCell.
                var cellState = (Fluid1DCell)(index == fluidCells.Length ? outFluidCell : fluidCells[index]);

                if (cellState.pressure < pressureThreshold)
                {
                    // Unclamped: pressure at the threshold gives 0, pressure 0 gives 1, and
                    // negative pressure gives more. Example: threshold 10000, pressure 2500 gives
                    // 0.75.
                    var t = MathUtils.InverseLerpUnclamped(pressureThreshold, 0, cellState.pressure);
                    // Shifts and doubles PerlinNoise so the offset swings both ways around zero.
                    var noise = (Mathf.PerlinNoise(lengthsAlongLine[index] / scale + offset, 0) - 0.5f) * 2;

                    // Adds to the offsets rather than replacing them, so other contributions are
                    // kept.
                    normalOffsets[index] += noise * t * amplitude;
                }
            }
        }


        protected override void OnUpdateInstance(LineNormalNoiseFromFluid obj)
        {
            var lineLength = obj.GetComponent<LineLength>();
            var fluid = obj.GetComponent<Fluid1D>();
            var node = obj.GetComponent<GraphNode>();
            var offset = obj.GetComponent<LineStartOffset>();
            var normalOffsets = obj.GetComponent<LineNormalOffsets>();


            var job = new Job
            {
                scale = obj.scale,
                amplitude = obj.amplitude,
                pressureThreshold = obj.pressureThreshold,
                normalOffsets = normalOffsets.normalOffsets,
                lengthsAlongLine = lineLength.lengthsAlongLine,
                fluidCells = fluid.interpolatedCell,
                offset = (offset.offset / obj.scale) + Time.time * obj.speed,
                outFluidCell = node.openOutputObjects.Count > 0 ? node.openOutputObjects[0].GetComponent<Fluid1D>().interpolatedCell[0] : fluid.interpolatedCell[fluid.interpolatedCell.Length-1]
            };

            var handle = job.Schedule(lineLength.lengthsAlongLine.Length, 32);
            // Completed at once so normalOffsets holds the result when the method returns.
            handle.Complete();
        }
    }
}
