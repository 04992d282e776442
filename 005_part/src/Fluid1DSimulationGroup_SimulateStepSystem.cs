/*
 * Advances each simulation group's combined buffer by one physics step, using one single-threaded
 * job per group. The step is split into iterationCount sub-steps. Each sub-step applies
 * pressure-gradient acceleration, blends cells with their neighbours, moves pressure and velocity
 * along the line by splatting each cell forward onto two cells, damps velocity, and floors
 * pressure. The per-group scratch arrays are allocated when the job is scheduled and freed by the
 * job system when it completes.
 */
using UnityEngine;
using Unity.Mathematics;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Collections;
using Unity.Jobs;
using static Unity.Mathematics.math;

public class Fluid1DSimulationGroup_SimulateStepSystem : UpdateSystem
{
    private struct Fluid1D_SimulateStepJob : IJob
    {
        public float dt;
        public Fluid1DSimulationSettings simulationSettings;

        [DeallocateOnJobCompletion]
        public NativeArray<Fluid1DCell> diffuseBuffer;

        [DeallocateOnJobCompletion]
        public NativeArray<float> accelerations;
        public NativeArray<float2> mainBuffer;
        public float length;


        public void Execute()
        {
            var cellCount = mainBuffer.Length;

            // Empty or near-zero-length lines are left untouched, which also keeps cellSize from
            // being zero.
            if (cellCount == 0 || length < 0.0001f)
                return;

            var iterDt = dt / simulationSettings.iterationCount;
            var cellSize = length / cellCount;

            // Exponential decay makes the total damping over a full step exp(-drag*dt) whatever
            // the number of sub-steps; drag 0 gives a multiplier of 1.
            var velocityMul = math.exp(-iterDt * simulationSettings.drag);

            for (int it = 0; it < simulationSettings.iterationCount; it++)
            {
                for (int i = 0; i < cellCount; i++)
                {
                    accelerations[i] = 0;
                }
                for (int i = 0; i < cellCount; i++)
                {
                    var cell = (Fluid1DCell)mainBuffer[i];
                    // Clamping makes each end cell act as its own missing neighbour, so the
                    // pressure difference on that side is zero.
                    var cellPrev = (Fluid1DCell)mainBuffer[math.clamp(i - 1, 0, mainBuffer.Length - 1)];
                    var cellNext = (Fluid1DCell)mainBuffer[math.clamp(i + 1, 0, mainBuffer.Length - 1)];

                    var diffPrev = cellPrev.pressure - cell.pressure;
                    var diffNext = cellNext.pressure - cell.pressure;

                    // (prev - cell) - (next - cell) reduces to prev - next, so velocity grows
                    // toward the lower-pressure side; for example, prev 10, next 4 and force 0.1
                    // give 0.6 toward higher indices.
                    var accel = (diffPrev - diffNext) * simulationSettings.pressureForce;

                    accelerations[i] += accel;
                }

                for (int i = 0; i < cellCount; i++)
                {
                    var cell = (Fluid1DCell)mainBuffer[i];

                    cell.velocity += accelerations[i] * iterDt;

                    mainBuffer[i] = cell;
                }

                for (int i = 0; i < cellCount; i++)
                {
                    var cell = (Fluid1DCell)mainBuffer[i];
                    var cellPrev = (Fluid1DCell)mainBuffer[math.clamp(i - 1, 0, mainBuffer.Length - 1)];
                    var cellNext = (Fluid1DCell)mainBuffer[math.clamp(i + 1, 0, mainBuffer.Length - 1)];

                    var velocity = (cellPrev.velocity + cell.velocity + cellNext.velocity) / 3;
                    var pressure = (cellPrev.pressure + cell.pressure + cellNext.pressure) / 3;

                    cell.velocity = math.lerp(cell.velocity, velocity, simulationSettings.diffusion);
                    cell.pressure = math.lerp(cell.pressure, pressure, simulationSettings.diffusion);

                    // Results go to diffuseBuffer so that each cell averages unblended neighbours
                    // rather than ones already updated in this pass.
                    diffuseBuffer[i] = cell;
                }

                for (int i = 0; i < cellCount; i++)
                {
                    // mainBuffer is zeroed because the next pass accumulates the moved cells into
                    // it.
                    mainBuffer[i] = default;
                }

                for (int i = 0; i < cellCount; i++)
                {
                    var cell = diffuseBuffer[i];

                    // Example: cell 3 with velocity 40, iterDt 0.0025 and cellSize 0.25 moves 0.4
                    // cells to 3.4, so floor is 3 and iratio is 0.4; 60% goes to cell 3 and 40% to
                    // cell 4.
                    var movedIndex = (float)i + cell.velocity * iterDt / cellSize;
                    var floorIndex = (int)floor(movedIndex);
                    var nextIndex = floorIndex + 1;
                    var iratio = saturate(unlerp(floorIndex, floorIndex + 1, movedIndex));

                    // Shares that land outside the buffer are dropped, so pressure and velocity
                    // that move past either end leave the line.
                    if (floorIndex >= 0 && floorIndex < mainBuffer.Length)
                    {
                        var target = (Fluid1DCell)mainBuffer[floorIndex];
                        var strength = 1 - iratio;
                        target.pressure += strength * cell.pressure;
                        target.velocity += strength * cell.velocity;
                        mainBuffer[floorIndex] = target;
                    }

                    if (nextIndex >= 0 && nextIndex < mainBuffer.Length)
                    {
                        var target = (Fluid1DCell)mainBuffer[nextIndex];
                        target.pressure += iratio * cell.pressure;
                        target.velocity += iratio * cell.velocity;
                        mainBuffer[nextIndex] = target;
                    }
                }

                for (int i = 0; i < cellCount; i++)
                {
                    var cell = (Fluid1DCell)mainBuffer[i];
                    cell.velocity *= velocityMul;
                    mainBuffer[i] = cell;
                }

                for (int i = 0; i < cellCount; i++)
                {
                    var cell = (Fluid1DCell)mainBuffer[i];
                    // This floor keeps every pressure positive after redistribution.
                    cell.pressure = math.max(cell.pressure, 0.0001f);

                    mainBuffer[i] = cell;
                }
            }
        }
    }

    public override void OnUpdate()
    {
        UpdateSystem.JobForEach((Fluid1DLineSimulation obj, LineSimulation lineSim) =>
        {
            // A default handle carries no dependency, so each group's job is independent of the
            // others and may run in parallel.
            var dependsOn = new JobHandle();
            using (var jobs = new NativeList<JobHandle>(Allocator.Temp))
            {
                for(int i = 0; i < lineSim.simulationGroups.Count; i++)
                {
                    var group = lineSim.simulationGroups[i];

                    jobs.Add(new Fluid1D_SimulateStepJob()
                    {
                        mainBuffer = group.simulationBuffer,
                        length = group.simulationLength,
                        accelerations = new NativeArray<float>(group.simulationBuffer.Length, Allocator.TempJob, NativeArrayOptions.ClearMemory),
                        diffuseBuffer = new NativeArray<Fluid1DCell>(group.simulationBuffer.Length, Allocator.TempJob, NativeArrayOptions.ClearMemory),
                        simulationSettings = obj.simulationSettings.settings,
                        dt = PhysicsTime.dt,
                    }.Schedule(dependsOn));
                }

                // Combining the handles lets the caller depend on all groups through one handle.
                dependsOn = JobHandle.CombineDependencies(jobs);
            }
            return dependsOn;
        });
    }
}
