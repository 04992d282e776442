/*
 * Adds flocking forces to the force buffer. Three parallel jobs compute separation, cohesion and
 * alignment vectors for each element from the shared positions and velocities. A fourth job,
 * scheduled after all three, weights these vectors and adds their sum into the forces array. Each
 * of the three jobs writes only its own temporary array, so they can run side by side, and the
 * apply job frees those arrays when it finishes. Every job compares each element with all others,
 * so the cost grows with the square of the element count.
 */
using System;
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;

[RequireComponent(typeof(ForceBuffer))]
public class ForceBufferForce_Flocking : AutoSystemData<ForceBufferForce_Flocking>
{
  [Serializable]
  public struct ForceDistances
  {
    /// <summary>
    /// These are neighbour radii: the cohesion and alignment radii select which others are
    /// averaged, and separationDistance is where repulsion starts.
    /// </summary>
    public float cohesionDistance;
    public float alignmentDistance;
    public float separationDistance;
  }
  [Serializable]
  public struct ForceWeights
  {
    public float alignForceMultiplier;
    public float cohesionForceMultiplier;
    public float separationForceMultiplier;
  }
  public ForceDistances distances = new ForceDistances()
  {
    cohesionDistance = 10,
    alignmentDistance = 10,
    separationDistance = 3
  };


  public ForceWeights forceWeights = new ForceWeights()
  {
    alignForceMultiplier = 100,
    cohesionForceMultiplier = 1,
    separationForceMultiplier = 1
  };

}
public class ForceBufferForce_FlockingSystem : SimpleSystem<ForceBufferForce_Flocking>
{
  private struct ApplyForcesJob : IJobParallelFor
  {
    public ForceBufferForce_Flocking.ForceWeights forceWeights;

    /// <summary>
    /// These three temporary arrays are released when this job completes, so the update never
    /// disposes them itself.
    /// </summary>
    [DeallocateOnJobCompletion]
    [ReadOnly]
    public NativeArray<float2> separationForce;

    [DeallocateOnJobCompletion]
    [ReadOnly]
    public NativeArray<float2> cohesionForce;

    [DeallocateOnJobCompletion]
    [ReadOnly]
    public NativeArray<float2> alignmentForce;

    public NativeArray<float2> forces;
    public void Execute(int index)
    {
      float2 appliedForce = float2.zero;
      appliedForce += separationForce[index] * forceWeights.separationForceMultiplier;
      appliedForce += cohesionForce[index] * forceWeights.cohesionForceMultiplier;
      appliedForce += alignmentForce[index] * forceWeights.alignForceMultiplier;
      forces[index] += appliedForce;
    }
  }

  private struct SeparationForceJob : IJobParallelFor
  {
    public float minDist;
    [ReadOnly]
    public NativeArray<float2> positions;
    [WriteOnly]
    public NativeArray<float2> separationForce;

    public void Execute(int index)
    {
      float2 force = float2.zero;

      for (int j = 0; j < positions.Length; j++)
      {
        if (j == index) continue;
        float2 diff = positions[j] - positions[index];
        float d = math.length(diff);
        // Pairs closer than 0.001 are skipped because the direction between them is undefined.
        if (d > 0.001 && d < minDist)
        {
          float2 forceDir = diff / d;
          // The weight falls linearly from 1 at contact to 0 at minDist, so minDist 3 and distance
          // 1 give a weight of 2/3.
          force += forceDir * Mathf.InverseLerp(minDist, 0, d);
        }
      }

      // The summed vectors point toward close neighbours, so negating them pushes the element
      // away.
      separationForce[index] = -force;
    }
  }

  private struct CohesionForceJob : IJobParallelFor
  {
    public float sqrMaxDist;
    [ReadOnly]
    public NativeArray<float2> positions;
    [WriteOnly]
    public NativeArray<float2> cohesionForce;

    public void Execute(int index)
    {
      float2 avgPosition = 0;
      int avgPositionCount = 0;
      for (int j = 0; j < positions.Length; j++)
      {
        if (j != index)
        {
          // Comparing squared distances avoids a square root, and sqrMaxDist is the squared
          // cohesion radius.
          if (math.lengthsq(positions[j] - positions[index]) < sqrMaxDist)
          {
            avgPosition += positions[j];
            avgPositionCount++;
          }
        }
      }

      // With no neighbours there is nothing to move toward, so the force is zero.
      if (avgPositionCount > 0)
      {
        avgPosition /= avgPositionCount;
        // The result is not normalized, so the pull grows with the distance to the local centre.
        cohesionForce[index] = (avgPosition - positions[index]);
      }
      else
      {
        cohesionForce[index] = float2.zero;
      }
    }
  }

  private struct AlignmentForceJob : IJobParallelFor
  {
    public float sqrMaxDist;
    [ReadOnly]
    public NativeArray<float2> positions;
    [ReadOnly]
    public NativeArray<float2> velocities;

    [WriteOnly]
    public NativeArray<float2> alignmentForce;

    public void Execute(int index)
    {
      float2 avgVelocity = 0;
      int avgVelocityCount = 0;
      for (int j = 0; j < positions.Length; j++)
      {
        if (j != index)
        {
          if (math.lengthsq(positions[j] - positions[index]) < sqrMaxDist)
          {
            avgVelocity += velocities[j];
            avgVelocityCount++;
          }
        }
      }

      float2 myVel = velocities[index];
      float2 newVel = myVel;
      if (avgVelocityCount > 0)
      {
        avgVelocity /= avgVelocityCount;
        float avgVelMag = math.length(avgVelocity);
        if (avgVelMag > 0.001f)
        {
          // Points along the neighbours' average heading but keeps this element's own speed. For
          // example, own velocity (3,0) and average (0,2) give (0,3), so the force is (-3,3).
          newVel = avgVelocity / avgVelMag * math.length(velocities[index]);
        }
        else
        {
          // When neighbour velocities cancel out, the target velocity is zero and the force brakes
          // the element.
          newVel = float2.zero;
        }
      }

      // With no neighbours, newVel equals myVel and the force is zero.
      alignmentForce[index] = newVel - myVel;
    }
  }

  protected override void OnUpdateInstance(ForceBufferForce_Flocking obj)
  {
    var forceBufferComponent = obj.GetComponent<ForceBuffer>();
    var count = forceBufferComponent.positions.Length;

    NativeArray<float2> alignmentForce = new NativeArray<float2>(count, Allocator.TempJob, NativeArrayOptions.ClearMemory);
    NativeArray<float2> separationForce = new NativeArray<float2>(count, Allocator.TempJob, NativeArrayOptions.ClearMemory);
    NativeArray<float2> cohesionForce = new NativeArray<float2>(count, Allocator.TempJob, NativeArrayOptions.ClearMemory);

    JobHandle flockJobsHandle = new JobHandle();
    // The handle list is only needed until the three handles are combined, so it is a Temp
    // allocation released by the using block.
    using (var deps = new NativeList<JobHandle>(Allocator.Temp))
    {
      var alignmentForceJob = new AlignmentForceJob()
      {
        positions = forceBufferComponent.positions,
        velocities = forceBufferComponent.velocities,
        alignmentForce = alignmentForce,
        sqrMaxDist = obj.distances.alignmentDistance * obj.distances.alignmentDistance
      };
      // None of the three jobs depends on another, because they only read positions and velocities
      // and each one writes a different array.
      JobHandle alignmentDependency = alignmentForceJob.Schedule(count, 8);
      deps.Add(alignmentDependency);

      var cohesionForceJob = new CohesionForceJob()
      {
        positions = forceBufferComponent.positions,
        cohesionForce = cohesionForce,
        sqrMaxDist = obj.distances.cohesionDistance * obj.distances.cohesionDistance
      };
      var cohesionDep = cohesionForceJob.Schedule(count, 8);
      deps.Add(cohesionDep);

      var separationForceJob = new SeparationForceJob()
      {
        minDist = obj.distances.separationDistance,
        positions = forceBufferComponent.positions,
        separationForce = separationForce,
      };
      var separationJobHandle = separationForceJob.Schedule(count, 8);
      deps.Add(separationJobHandle);

      // The combined handle makes the apply job wait for all three force jobs.
      flockJobsHandle = JobHandle.CombineDependencies(deps);
    }

    var applyForcesJob = new ApplyForcesJob()
    {
      alignmentForce = alignmentForce,
      cohesionForce = cohesionForce,
      separationForce = separationForce,
      forces = forceBufferComponent.forces,
      forceWeights = obj.forceWeights,
    };

    JobHandle updateParticleJobHandle = applyForcesJob.Schedule(count, 32,
        flockJobsHandle);
    // Blocks until the flocking forces are in the buffer, so later systems can read them during
    // this update.
    updateParticleJobHandle.Complete();
  }
}
