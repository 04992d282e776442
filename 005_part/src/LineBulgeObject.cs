using System;
using UnityEngine;
using Unity.Jobs;
using Unity.Collections;
using Unity.Mathematics;

// Attatch to any object on a line and visually push widenings to the line.
public class LineBulgeObject : AutoSystemData<LineBulgeObject>
{
	public LineBulgeCurve pressureCurveAsset;
	public float pressureWidth = 3;
	public Mode mode;

	public enum Mode
	{
		Max,
		Min,
		Add
	};
}

public class ObjectOnLineBulgeSystem_Update : UpdateSystem
{
	// Internal state. Only made as a field to be able to reuse allocation.
	private static readonly FastList<NativeArray<float>> widthArrays = new FastList<NativeArray<float>>(32);

	/// <summary>
	/// For each line, every touching object with a LineBulgeObject gets its own bulge job, and
	/// their results are merged into the line widths one after another.
	/// </summary>
	public override void OnUpdate() => JobForEach<ObjectOnLineSimulationGroup, LinePositions, LineLength, LineWidth>(
		(ObjectOnLineSimulationGroup group, LinePositions linePositions, LineLength lineLength, LineWidth lineWidth) =>
	{
		var linePointCount = linePositions.positions.Length;

		JobHandle jobHandle;

		using (var jobHandles = new NativeList<JobHandle>(Allocator.TempJob))
		{
			// Start up first job which allocates a result array, then spawn up second job which depends on the returned result array.
			for (var i = 0; i < group.touchingObjects.Count; i++)
			{
				var touching = group.touchingObjects[i];

				var bulging = touching.gameObject.GetComponent<LineBulgeObject>();
				if (!bulging)
					continue;

				var position1D = touching.gameObject.GetComponent<Position1D>();

				// Sized to the line's point count. The MergeJob that reads this array frees it, so
				// it is not disposed here.
				var newLineWidths = new NativeArray<float>(linePointCount, Allocator.Persistent);
				widthArrays.Add(newLineWidths);

				var doBulgeJob = new DoBulgeJob
				{
					position = position1D.position + touching.offset,
					lengthAlongLine = lineLength.lengthsAlongLine,
					newLineWidths = newLineWidths,
					pressureCurve = bulging.pressureCurveAsset.pressureCurveSampled,
					pressureCurveRange = bulging.pressureCurveAsset.pressureCurveRange,
					pressureWidth = bulging.pressureWidth,
				};
				var handle = doBulgeJob.Schedule();
				jobHandles.Add(handle);
			}

			// The bulge jobs only write their own arrays, so they can run in parallel; the merges
			// all write the same widths array and are chained on one handle.
			jobHandle = JobHandle.CombineDependencies(jobHandles);
		}

		// Second job that depends on the result of the first job.
		var widthArrayIndex = 0;
		// This loop must skip exactly the same objects as the first loop, so that
		// widthArrayIndex pairs each merge with the array made for that object.
		for (var i = 0; i < group.touchingObjects.Count; i++)
		{
			var bulging = group.touchingObjects[i].gameObject.GetComponent<LineBulgeObject>();
			if (!bulging)
				continue;

			var mergeJob = new MergeJob
			{
				widths = lineWidth.widths,
				newLineWidths = widthArrays[widthArrayIndex],
				mode = bulging.mode,
			};
			jobHandle = mergeJob.Schedule(jobHandle);
			widthArrayIndex++;
		}

		// Cleanup unused widthArrays
		widthArrays.ClearWithoutCleanup();

		return jobHandle;
	});

	/// <summary>
	/// This jobs generates the bulge curve into a native array.
	/// </summary>
	struct DoBulgeJob : IJob
	{
		[ReadOnly] public NativeArray<float> pressureCurve;
		public FloatRange pressureCurveRange;
		public float pressureWidth;
		public float position;
		[ReadOnly] public NativeArray<float> lengthAlongLine;
		public NativeArray<float> newLineWidths;

		public void Execute()
		{
			// The output is stored in an array that uses the length of the input line.
			for (var j = 0; j < lengthAlongLine.Length; j++)
			{
				// A signed distance along the line from the object, so the curve's key times are
				// measured in line units relative to the object.
				var dist = lengthAlongLine[j] - position;
				var value = SampledAnimationCurveUtils.Interpolate(pressureCurve, pressureCurveRange, dist);
				newLineWidths[j] = value * pressureWidth;
			}
		}
	}

	/// <summary>
	/// This merges newLineWidths into widths, and deallocates the contents of newLineWidths.
	/// </summary>
	struct MergeJob : IJob
	{
		public LineBulgeObject.Mode mode;
		public NativeArray<float> widths;
		[ReadOnly, DeallocateOnJobCompletion]
		public NativeArray<float> newLineWidths;

		public void Execute()
		{
			for (var j = 0; j < widths.Length; j++)
				switch (mode)
				{
					// Merges are applied in order of touchingObjects, so with mixed modes the
					// order changes the result.
					case LineBulgeObject.Mode.Max: widths[j] = math.max(widths[j], newLineWidths[j]); break;
					case LineBulgeObject.Mode.Min: widths[j] = math.min(widths[j], newLineWidths[j]); break;
					case LineBulgeObject.Mode.Add: widths[j] = widths[j] + newLineWidths[j]; break;
					default: throw new ArgumentOutOfRangeException();
				}
		}
	}
}
