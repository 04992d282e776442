/*
 * Per-frame native arrays of positions, velocities and accumulated forces, indexed by group
 * member.
 */
using UnityEngine;
using Unity.Collections;
using Unity.Mathematics;
public class ForceBuffer : AutoSystemData<ForceBuffer>
{
  public NativeArray<float2> positions;
  public NativeArray<float2> velocities;
  public NativeArray<float2> forces;
}
