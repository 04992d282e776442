/*
 * Moves data between a force target and the ForceBuffer arrays. Each Read system allocates fresh
 * position, velocity and force arrays sized to the particle system, character group or Rigidbody2D
 * group, then copies state in. The matching Write system pushes results back and disposes all
 * three arrays. A Read must be paired with the Write for the same component type within the frame,
 * since Read allocates new arrays each time without releasing the old ones. Systems running in
 * between add into the forces array.
 */
using UnityEngine;

public class ForceBuffer_ReadFromParticleSystem : SimpleSystem<ForceBuffer>
{
  protected override void OnUpdateInstance(ForceBuffer obj)
  {
    var forceTarget = obj.gameObject.GetForceTarget();
    var psState = forceTarget.GetComponent<ParticleSystemState>();
    // A target without ParticleSystemState gets no arrays, and the matching Write returns before
    // disposing.
    if (!psState) return;

    // Positions and velocities are filled in full by the loop below, so they skip clearing. Forces
    // start at zero because force systems accumulate into them with +=.
    obj.positions = new Unity.Collections.NativeArray<Unity.Mathematics.float2>(psState.count, Unity.Collections.Allocator.TempJob, Unity.Collections.NativeArrayOptions.UninitializedMemory);
    obj.velocities = new Unity.Collections.NativeArray<Unity.Mathematics.float2>(psState.count, Unity.Collections.Allocator.TempJob, Unity.Collections.NativeArrayOptions.UninitializedMemory);
    obj.forces = new Unity.Collections.NativeArray<Unity.Mathematics.float2>(psState.count, Unity.Collections.Allocator.TempJob, Unity.Collections.NativeArrayOptions.ClearMemory);
    for (int i = 0; i < psState.count; i++)
    {
      // Casting to Vector2 keeps only x and y.
      obj.positions[i] = (Vector2)psState.particles[i].position;
      obj.velocities[i] = (Vector2)psState.particles[i].velocity;
    }
  }
}
public class ForceBuffer_WriteToParticleSystem : SimpleSystem<ForceBuffer>
{
  protected override void OnUpdateInstance(ForceBuffer obj)
  {
    var forceTarget = obj.gameObject.GetForceTarget();
    var psState = forceTarget.GetComponent<ParticleSystemState>();
    if (!psState) return;

    for (int i = 0; i < psState.count; i++)
    {
      // Only velocities are written back here, so forces reach the particles only after being
      // integrated into velocities.
      psState.particles[i].velocity = (Vector2)obj.velocities[i];
    }
    // Releases the arrays that the matching Read system allocated.
    obj.positions.Dispose();
    obj.velocities.Dispose();
    obj.forces.Dispose();
  }
}

public class ForceBuffer_ReadFromCharacterGroup : SimpleSystem<ForceBuffer>
{
  protected override void OnUpdateInstance(ForceBuffer obj)
  {
    var forceTarget = obj.gameObject.GetForceTarget();
    var characterGroup = forceTarget.GetComponent<CharacterGroup>();
    if (!characterGroup) return;

    var groupCount = characterGroup.groupObjects.Count;
    obj.positions = new Unity.Collections.NativeArray<Unity.Mathematics.float2>(groupCount, Unity.Collections.Allocator.TempJob, Unity.Collections.NativeArrayOptions.UninitializedMemory);
    obj.velocities = new Unity.Collections.NativeArray<Unity.Mathematics.float2>(groupCount, Unity.Collections.Allocator.TempJob, Unity.Collections.NativeArrayOptions.UninitializedMemory);
    obj.forces = new Unity.Collections.NativeArray<Unity.Mathematics.float2>(groupCount, Unity.Collections.Allocator.TempJob, Unity.Collections.NativeArrayOptions.ClearMemory);
    for (int i = 0; i < groupCount; i++)
    {
      // Element i is group member i, the same indexing that the condition data and the write-back
      // use.
      obj.positions[i] = characterGroup.groupObjects[i].physicsRigidbodyState.currentPosition;
      obj.velocities[i] = characterGroup.groupObjects[i].physicsRigidbodyState.currentVelocity;
    }
  }
}
public class ForceBuffer_ReadFromRigidbody2dGroup : SimpleSystem<ForceBuffer>
{
  protected override void OnUpdateInstance(ForceBuffer obj)
  {
    var forceTarget = obj.gameObject.GetForceTarget();
    var group = forceTarget.GetComponent<Rigidbody2DGroup>();
    if (!group) return;

    var groupCount = group.bodies.Count;
    obj.positions = new Unity.Collections.NativeArray<Unity.Mathematics.float2>(groupCount, Unity.Collections.Allocator.TempJob, Unity.Collections.NativeArrayOptions.UninitializedMemory);
    obj.velocities = new Unity.Collections.NativeArray<Unity.Mathematics.float2>(groupCount, Unity.Collections.Allocator.TempJob, Unity.Collections.NativeArrayOptions.UninitializedMemory);
    obj.forces = new Unity.Collections.NativeArray<Unity.Mathematics.float2>(groupCount, Unity.Collections.Allocator.TempJob, Unity.Collections.NativeArrayOptions.ClearMemory);
    for (int i = 0; i < groupCount; i++)
    {
      obj.positions[i] = group.bodies[i].position;
      obj.velocities[i] = group.bodies[i].velocity;
    }
  }
}



public class ForceBuffer_WriteToCharacterGroup : SimpleSystem<ForceBuffer>
{
  protected override void OnUpdateInstance(ForceBuffer obj)
  {
    var forceTarget = obj.gameObject.GetForceTarget();
    var characterGroup = forceTarget.GetComponent<CharacterGroup>();
    if (!characterGroup) return;

    // The loop runs over the buffer length, so the group must still hold at least that many
    // members.
    for (int i = 0; i < obj.forces.Length; i++)
    {
      Vector2 force = obj.forces[i];
      // Only forces go back to the characters, and the buffer velocities are discarded.
      characterGroup.groupObjects[i].physicsRigidbodyState.AddForce(force);
    }

    obj.positions.Dispose();
    obj.velocities.Dispose();
    obj.forces.Dispose();
  }
}

public class ForceBuffer_WriteToRigidbody2dGroup : SimpleSystem<ForceBuffer>
{
  protected override void OnUpdateInstance(ForceBuffer obj)
  {
    var forceTarget = obj.gameObject.GetForceTarget();
    var group = forceTarget.GetComponent<Rigidbody2DGroup>();
    if (!group) return;

    for (int i = 0; i < obj.forces.Length; i++)
    {
      // The body velocity is replaced from the buffer, and the force is then added on top.
      group.bodies[i].velocity = obj.velocities[i];
      group.bodies[i].AddForce(obj.forces[i]);
    }

    obj.positions.Dispose();
    obj.velocities.Dispose();
    obj.forces.Dispose();
  }
}
