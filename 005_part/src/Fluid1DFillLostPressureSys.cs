/*
 * Raises the mean pressure of each line network toward a target by adding pressure to cells.
 * First, one job per Fluid1D writes the mean of its cells into averageCell. Then, for each
 * Fluid1DLineSimulation, those means are averaged across its line objects. If the result is below
 * the target, a capped correction is split in two: a lump goes to the first cell of each open line
 * that has no inputs, and a uniform amount goes to every cell. Pressure above the target is left
 * as it is.
 */
using System.Collections.Generic;
using UnityEngine;
using Unity.Mathematics;
using Unity.Jobs;
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;

public class Fluid1DFillLostPressureSys : UpdateSystem
{
    /// <summary>
    /// Static scratch list shared across networks. It is cleared after the source cells are
    /// updated, so it starts empty for each line simulation.
    /// </summary>
    static List<GameObject> tempList = new List<GameObject>();

    struct CalculateAverageJob : IJob
    {
        public NativeArray<float2> values;
        public NativeArray<float2> avg;

        public void Execute()
        {
            // With no cells the mean is written as zero, which avoids dividing by zero.
            if(values.Length == 0)
            {
                avg[0] = default;
                return;
            }

            var sum = float2.zero;
            for (int i = 0; i < values.Length; i++)
            {
                sum += values[i];
            }

            this.avg[0] = sum / values.Length;
        }
    }

    public override void OnUpdate()
    {
        UpdateSystem.JobForEach((Fluid1D fluid) =>
        {
            var job = new CalculateAverageJob()
            {
                values = fluid.cell.AsArray(),
                avg = fluid.averageCell,
            };
            return job.Schedule();
        });

        UpdateSystem.ForEach((Fluid1DLineSimulation fluidSim, LineSimulation lineSim) =>
        {
            float averagePressure = 0;
            // This guard avoids dividing by zero; with no line objects the average stays 0.
            if (lineSim.lineObjects.Count > 0)
            {
                for (int i = 0; i < lineSim.lineObjects.Count; i++)
                {
                    var fluid = lineSim.lineObjects[i].GetComponent<Fluid1D>();
                    averagePressure += ((Fluid1DCell)fluid.averageCell[0]).pressure;
                }
                averagePressure /= lineSim.lineObjects.Count;
            }

            float pressureDiff = fluidSim.targetPressure - averagePressure;
            if (pressureDiff < 0)
                return;

            // Example: target 20000, mean 19000 and dt 0.02 give a speed of 50000, which the cap
            // of 1000 cuts down, so pressureCorrect is 20; with diffusion 0.5, sources get 10 per
            // cell and every cell gets 10.
            var pressureCorrectSpeed = pressureDiff / PhysicsTime.dt;
            pressureCorrectSpeed = Mathf.Min(fluidSim.maxPressureCorrectSpeed, pressureCorrectSpeed);

            float pressureCorrect = pressureCorrectSpeed * PhysicsTime.dt;
            float addToSourceCorrect = (1.0f - fluidSim.pressureCorrectDiffusion) * pressureCorrect;

            int totalCellCount = 0;

            for (int i = 0; i < lineSim.lineObjects.Count; i++)
            {
                var lineObject = lineSim.lineObjects[i];
                var node = lineObject.GetComponent<GraphNode>();
                var state = lineObject.GetComponent<ChannelOpenState>();

                totalCellCount += lineObject.GetComponent<Fluid1D>().cell.Length;

                if (node.inputObjects.Count == 0 && state.isInputOpen)
                {
                    tempList.Add(lineObject);
                }
            }

            // The source share is multiplied by the total cell count, so the amount meant for all
            // cells is concentrated into the sources; if no line qualifies as a source, this share
            // is not added anywhere.
            var addToSourceTotal = addToSourceCorrect * totalCellCount;

            for (int i = 0; i < tempList.Count; i++)
            {
                var fluid = tempList[i].GetComponent<Fluid1D>();
                var cell = (Fluid1DCell)fluid.cell[0];
                cell.pressure += addToSourceTotal / tempList.Count;
                fluid.cell[0] = cell;
            }

            tempList.Clear();

            var addToDiffusionPerCell = fluidSim.pressureCorrectDiffusion * pressureCorrect;
            for (int i = 0; i < lineSim.lineObjects.Count; i++)
            {
                var fluid = lineSim.lineObjects[i].GetComponent<Fluid1D>();
                for (int cellIndex = 0; cellIndex < fluid.cell.Length; cellIndex++)
                {
                    var cell = (Fluid1DCell)fluid.cell[cellIndex];
                    cell.pressure += addToDiffusionPerCell;
                    fluid.cell[cellIndex] = cell;
                }
            }
        });
    }
}
