/*
 * Keeps a one-dimensional spring state per line entry (position in x, velocity in y) and turns it
 * into normal offsets. A component owns three persistent lists sized from LinePositions. The
 * systems work on them in turn: one swaps prevState and currState, one hands that pair to a
 * LineSimulationItem as source and target, a job system steps each simulation group in parallel
 * from a snapshot, one blends the two buffers into interpolatedState, and one adds the blended
 * positions to LineNormalOffsets.
 */
using System;
using System.Collections.Generic;
using Unity.Collections;
using Unity.Jobs;
using UnityEngine;

public class LineNormalPhysics : AutoSystemData<LineNormalPhysics>
{
	/// <summary>
	/// Value view of one float2 entry, with x as position and y as velocity; the implicit casts let
	/// jobs read list entries as State and store State back.
	/// </summary>
	[Serializable]
	public struct State
	{
		public float position;
		public float velocity;

		public static implicit operator State(Unity.Mathematics.float2 value)
		{
			return new State()
			{
				position = value.x,
				velocity = value.y
			};
		}

		public static implicit operator Unity.Mathematics.float2(State value)
		{
			return new Unity.Mathematics.float2(value.position, value.velocity);
		}
	}

	/// <summary>
	/// The previous, current and blended states; they are allocated Persistent in Awake and
	/// disposed in OnDestroy, so they are only usable between those two calls.
	/// </summary>
	public NativeList<Unity.Mathematics.float2> prevState;
	public NativeList<Unity.Mathematics.float2> currState;
	public NativeList<Unity.Mathematics.float2> interpolatedState;

	void Awake()
	{
		prevState = new NativeList<Unity.Mathematics.float2>(Allocator.Persistent);
		currState = new NativeList<Unity.Mathematics.float2>(Allocator.Persistent);
		interpolatedState = new NativeList<Unity.Mathematics.float2>(Allocator.Persistent);
	}
	void OnDestroy()
	{
		prevState.Dispose();
		currState.Dispose();
		interpolatedState.Dispose();
	}

	public class InitCountFromLineSys : SimpleSystem<LineNormalPhysics>
	{
		protected override void OnUpdateInstance(LineNormalPhysics obj)
		{
			// All three lists get positions.Length − 1 entries, e.g. 5 positions give 4 states, so
			// the swapped and interpolated buffers keep matching lengths.
			int targetCount = obj.GetComponent<LinePositions>().positions.Length - 1;
			NativeListUtils.Resize(obj.prevState, targetCount);
			NativeListUtils.Resize(obj.currState, targetCount);
			NativeListUtils.Resize(obj.interpolatedState, targetCount);
		}
	}

	public class SwapBuffersSys : SimpleSystem<LineNormalPhysics>
	{
		protected override void OnUpdateInstance(LineNormalPhysics obj)
		{
			// swap
			var temp = obj.prevState;
			// Only the struct handles are swapped, not the data: prevState now points at the last
			// computed result, and currState at the buffer that receives the next one.
			obj.prevState = obj.currState;
			obj.currState = temp;
		}
	}

	public class PopulateSimulationData : UpdateSystem
	{
		public override void OnUpdate()
		{
			ForEach((LineNormalPhysics obj, LineSimulationItem simItem) =>
			{
				simItem.sourceBuffer = obj.prevState;
				simItem.targetBuffer = obj.currState;
				simItem.simulationLength = 0;
			});
		}
	}
	public class PhysicsStepSys : UpdateSystem
	{
		/// <summary>
		/// Scratch list indexed by group number. The first loop fills it, the second reads it by
		/// the same index, and it is cleared before the lambda returns, so it is empty between
		/// updates.
		/// </summary>
		static List<NativeArray<Unity.Mathematics.float2>> tempSimBuffers = new List<NativeArray<Unity.Mathematics.float2>>();

		public override void OnUpdate()
		{
			JobForEach((LineSimulation obj, LineNormalSimulation sim) =>
			{
				JobHandle groupsJob = new JobHandle();

				using (var jobs = new NativeList<JobHandle>(Allocator.Temp))
				{
					for (int i = 0; i < obj.simulationGroups.Count; i++)
					{
						var group = obj.simulationGroups[i];
						// Snapshot of the group buffer. The step job writes simulationBuffer in
						// parallel while it reads neighbours, so its reads come from this copy and
						// see only the previous step's values. DeallocateOnJobCompletion on
						// PhysicsStepJob.prevState frees it.
						var localPrevBuffer = new NativeArray<Unity.Mathematics.float2>(
							group.simulationBuffer.Length,
							Allocator.TempJob,
							NativeArrayOptions.UninitializedMemory);

						tempSimBuffers.Add(localPrevBuffer);

						var copyDependency = new CopyJob<Unity.Mathematics.float2>()
						{
							source = group.simulationBuffer,
							target = localPrevBuffer
						}.Schedule();

						jobs.Add(copyDependency);
					}

					// Every step job below waits on all of the copies, not only on its own group's
					// copy.
					groupsJob = JobHandle.CombineDependencies(jobs);
				}

				using (var jobs = new NativeList<JobHandle>(Allocator.Temp))
				{
					for (int i = 0; i < obj.simulationGroups.Count; i++)
					{
						var group = obj.simulationGroups[i];
						var physicsChain = new PhysicsStepJob()
						{
							currState = group.simulationBuffer,
							prevState = tempSimBuffers[i],
							simulationSettings = sim.settingsAsset.settings,
							dt = PhysicsTime.dt
						};

						// Runs in batches of 32 indices after the combined copy handle. The handle
						// returned for the object covers all step jobs and, through them, the
						// copies.
						var dependency = physicsChain.Schedule(group.simulationBuffer.Length, 32, groupsJob);
						jobs.Add(dependency);
					}

					groupsJob = JobHandle.CombineDependencies(jobs);
				}

				// This only empties the list; each scheduled job keeps its own NativeArray handle.
				tempSimBuffers.Clear();

				return groupsJob;
			});
		}

		private struct PhysicsStepJob : IJobParallelFor
		{
			public NativeArray<Unity.Mathematics.float2> currState;

			/// <summary>
			/// Freed when the job finishes, because nothing else disposes the snapshot.
			/// </summary>
			[ReadOnly]
			[DeallocateOnJobCompletion]
			public NativeArray<Unity.Mathematics.float2> prevState;
			public NormalPhysicsLineSimulationSettings simulationSettings;
			public float dt;

			public void Execute(int index)
			{
				State state = prevState[index];

				float pos = state.position;

				// center between two neighs
				var leftIndex = Unity.Mathematics.math.max(0, index - 1);
				// At the ends the index clamps to itself. At index 0 the left neighbour is the
				// entry itself, so with positions 0 and 2 at indices 0 and 1 the center is 1.
				var rightIndex = Unity.Mathematics.math.min(prevState.Length - 1, index + 1);
				State left = prevState[leftIndex];
				State right = prevState[rightIndex];
				var center = Unity.Mathematics.math.lerp(left.position, right.position, 0.5f);

				// Two springs act on each entry: one toward the neighbours' midpoint and one
				// toward a rest offset of zero.
				var springForceCenter = -(pos - center) * simulationSettings.springToNext;
				var springForceZero = -(pos - 0.0f) * simulationSettings.springToZero;

				var force = springForceCenter + springForceZero;
				{
					// Velocity is updated before position and is damped by exp(−dt·damping).
					// Example with defaults, dt = 0.01, pos = 1 and both neighbours at 0: force =
					// −2000 − 100 = −2100, velocity goes 0 → −21 → about −19.0, and position goes
					// to about 0.81.
					state.velocity += force * dt;
					state.velocity *= Unity.Mathematics.math.exp(-dt * simulationSettings.damping);
					state.position += state.velocity * dt;
				}

				currState[index] = state;
			}
		}
	}
	public class InterpolateSys : JobUpdateSystemBase<LineNormalPhysics>
	{
		protected override JobHandle OnUpdateInstance(LineNormalPhysics obj)
		{
			var job = new InterpolateFloat2Job()
			{
				source1 = obj.prevState,
				source2 = obj.currState,
				target = obj.interpolatedState,
				lerp = PhysicsTime.interpolationLerp
			};

			// Schedules one item per currState entry in batches of 32; InitCountFromLineSys gives
			// interpolatedState the same length.
			return job.Schedule(obj.currState.Length, 32);
		}
	}
	public class AddToOffsetsSys : UpdateSystem
	{
		struct Job : IJob
		{
			public NativeSlice<float> target;
			[ReadOnly] public NativeSlice<Unity.Mathematics.float2> source;
			public State outState { get; set; }

			/// <summary>
			/// Adds each blended position to the offset with the same index, then adds outState's
			/// position to the last offset too. If the offsets hold one more entry than the states,
			/// that last entry gets only outState; otherwise it receives both its own state and
			/// outState.
			/// </summary>
			public void Execute()
			{
				// add to offsets
				for (int i = 0; i < source.Length; i++)
					target[i] += ((State)source[i]).position;
				// add last, from out state
				target[target.Length - 1] += outState.position;
			}
		}
		public override void OnUpdate()
		{
			JobForEach((LineNormalPhysics obj, LineNormalOffsets offsets, GraphNode graphNode) =>
			{
				// outState is read on the main thread while scheduling. It is the first blended
				// state of the first open output's LineNormalPhysics, so this line's end follows
				// the next line's start; with no open output, the line's own last state is used.
				var job = new Job()
				{
					source = new NativeSlice<Unity.Mathematics.float2>(obj.interpolatedState),
					target = new NativeSlice<float>(offsets.normalOffsets),
					outState = graphNode.openOutputObjects.Count > 0 ?
					graphNode.openOutputObjects[0].GetComponent<LineNormalPhysics>().interpolatedState[0] :
					obj.interpolatedState[obj.interpolatedState.Length - 1],
				};

				return job.Schedule();
			});
		}
	}
}
