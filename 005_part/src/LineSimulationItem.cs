/*
 * Per-line handles copied from Fluid1D each update (previous cells as source, current cells as
 * target, and the length), plus lists of group indices; simulationGroupAsSingle starts at -1.
 */
using System.Collections.Generic;
using UnityEngine;
using Unity.Mathematics;
using System.Runtime.CompilerServices;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Collections;

public class LineSimulationItem : AutoSystemData<LineSimulationItem>
{
    internal NativeList<float2> sourceBuffer;
    internal NativeList<float2> targetBuffer;
    internal float simulationLength;

    internal List<int> simulationGroupsAsOutput = new List<int>();
    internal List<int> simulationGroupsAsInput = new List<int>();
    internal int simulationGroupAsSingle = -1;
}
