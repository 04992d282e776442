/*
 * Drives a looping fluid sound from the lines of the target group. For each line it finds the
 * point closest to the reference object and moves the sound to the closest such point over all
 * lines. It also scans nearby cells for the strongest velocity weighted by distance. That result,
 * normalized by speedRange, sets both the volume and the pitch of the sound instance.
 */
using System.Collections.Generic;
using Playables.Actions;
using UnityEngine;

public class Fluid1DSound : AutoSystemData<Fluid1DSound>
{
	public GameObject  referencePositionObject;
	public GameObject  soundObject;
	public FloatRange  speedRange        = new FloatRange(0f, 1f);
	public FloatRange  normalDistanceRange = new FloatRange(20f, 10f);
	public FloatRange  lineDistanceRange   = new FloatRange(20f, 10f);

	public class Sys : SimpleSystem<Fluid1DSound>
	{
		private List<Fluid1D> fluids = new List<Fluid1D>();
		protected override void OnUpdateInstance(Fluid1DSound obj)
		{
			// The list is reused across updates rather than allocated each time.
			obj.GetComponent<Fluid1DGroupTarget>().targetGroup.GetComponentsInChildren(fluids);
			var minDistance = float.MaxValue;
			var minDistanceSoundSourcePos = Vector2.zero;
			var maxVelocity = 0f;
			for (int i = 0; i < fluids.Count; i++)
			{
				var fluid           = fluids[i];
				var fluidLinePos     = fluid.GetComponent<LinePositions>();
				var fluidLineLength = fluid.GetComponent<LineLength>();
				var referencePos     = obj.referencePositionObject.transform.position;
				var lerpData         = LinePositionsUtils.GetClosestPointLerpData(fluidLinePos, referencePos);
				var branchDistance   = LineLerpUtils.Lerp(fluidLineLength.lengthsAlongLine, lerpData);
				Vector3 worldPos     = LineLerpUtils.LerpUnclamped(fluidLinePos.positions, lerpData);
				var distance         = Vector2.Distance(worldPos, referencePos);
				if (distance < minDistance)
				{
					minDistance               = distance;
					minDistanceSoundSourcePos = worldPos;
				}
				// Each weight combines the point's world distance from the reference with, per
				// cell, how far along the line the cell lies from the closest point.
				var distanceNormalizedVolume = obj.normalDistanceRange.GetNormalizedInRange(distance);
				var lineDistance             = obj.lineDistanceRange.Max();
				// The scan is limited to a cell range around the closest segment, sized by the
				// larger bound of lineDistanceRange.
				var range                    = LineLengthUtils.GetCellRange(fluidLineLength.length, fluidLinePos.positions.Length, lerpData.id1, lerpData.id2, lineDistance);
				for (var j = range.start; j < range.end; j++)
				{
					var branchLengthDifference = Mathf.Abs(branchDistance - fluidLineLength.lengthsAlongLine[j]);
					var volumeByBranchLengthDifference = obj.lineDistanceRange.GetNormalizedInRange(branchLengthDifference) * distanceNormalizedVolume;
					maxVelocity = Mathf.Max(Mathf.Abs(((Fluid1DCell)fluid.interpolatedCell[j]).velocity) * volumeByBranchLengthDifference, maxVelocity);
				}
			}
			// With no fluids, the sound goes to the origin and maxVelocity stays 0.
			obj.soundObject.transform.position = minDistanceSoundSourcePos;
			var normalizedVelocity = obj.speedRange.GetNormalizedInRange(maxVelocity);
			var loopingSound = obj.soundObject.GetComponent<LoopingSound>();
			// Volume and pitch are set only while a sound instance exists.
			if (loopingSound.soundInstance)
			{
				loopingSound.soundInstance.normalizedVolume = normalizedVelocity;
				loopingSound.soundInstance.normalizedPitch  = normalizedVelocity;
			}
		}
	}
}
