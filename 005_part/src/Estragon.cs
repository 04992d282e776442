/*
 * Generic job structs: one copies one slice into another, one only disposes its field once it
 * completes, and one does a parallel per-index lerp between two float2 arrays.
 */
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;

struct CopyJob<T> : IJob where T:struct
{
    public NativeSlice<T> target;
    [ReadOnly]
    public NativeSlice<T> source;

    public void Execute()
    {
        this.target.CopyFrom(this.source);
    }
}

struct DeallocateJob<T> : IJob where T : struct, System.IDisposable
{
    /// <summary>
    /// The job system disposes this field after the job finishes, which is why Execute can stay
    /// empty.
    /// </summary>
    [DeallocateOnJobCompletion]
    public T disposable;

    public void Execute()
    {
    }
}

struct InterpolateFloat2Job : IJobParallelFor
{
    public NativeArray<float2> target;
    [ReadOnly]
    public NativeArray<float2> source1;
    [ReadOnly]
    public NativeArray<float2> source2;
    public float lerp;

    public void Execute(int index)
    {
        // With lerp 0 the result is source1, with 1 it is source2, and with 0.25 it is a quarter
        // of the way between them.
        target[index] = math.lerp(source1[index], source2[index], lerp);
    }
}
