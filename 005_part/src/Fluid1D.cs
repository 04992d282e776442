/*
 * Holds one line's fluid state as lists of float2 values, where x is pressure and y is velocity,
 * and reads them as cells through Fluid1DCell conversions. Awake allocates the persistent native
 * containers and OnDestroy disposes all four. The nested system blends prevCell and cell into
 * interpolatedCell by PhysicsTime.interpolationLerp.
 */
using UnityEngine;
using Unity.Mathematics;
using Unity.Jobs;
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;

[System.Serializable]
public struct Fluid1DCell
{
    public float pressure;
    public float velocity;

    /// <summary>
    /// These casts map x to pressure and y to velocity, so every float2 list in these systems can
    /// be read and written as cells.
    /// </summary>
    public static implicit operator Fluid1DCell(float2 value)
    {
        return new Fluid1DCell() { pressure = value.x, velocity = value.y };
    }

    public static implicit operator float2(Fluid1DCell value)
    {
        return new float2(value.pressure, value.velocity);
    }
}

public class Fluid1D : AutoSystemData<Fluid1D>
{
    public Fluid1DCell pressurePoolStart = new Fluid1DCell() { velocity = 0, pressure = 20000 };
    public Fluid1DCell pressurePoolEnd = new Fluid1DCell() { velocity = 0, pressure = 20000 };

    internal NativeList<float2> cell;
    internal NativeList<float2> prevCell;

    internal NativeList<float2> interpolatedCell;

    internal float length;

    internal NativeArray<float2> averageCell;

    void Awake()
    {
        averageCell = new NativeArray<float2>(1, Allocator.Persistent, NativeArrayOptions.ClearMemory);
        cell = new NativeList<float2>(0, Allocator.Persistent);
        prevCell = new NativeList<float2>(0, Allocator.Persistent);
        interpolatedCell = new NativeList<float2>(0, Allocator.Persistent);
    }

    void OnDestroy()
    {
        averageCell.Dispose();
        cell.Dispose();
        prevCell.Dispose();
        interpolatedCell.Dispose();
    }

    public class InterpolateSys : JobUpdateSystemBase<Fluid1D>
    {
        protected override JobHandle OnUpdateInstance(Fluid1D obj)
        {
            var job = new InterpolateFloat2Job()
            {
                source1 = obj.prevCell,
                source2 = obj.cell,
                target = obj.interpolatedCell,
                lerp = PhysicsTime.interpolationLerp
            };
            // The item count comes from cell, so prevCell and interpolatedCell are expected to
            // hold at least as many entries.
            return job.Schedule(obj.cell.Length, 32);
        }
    }
}
