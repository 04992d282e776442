/*
 * Data and lazily filled caches for step-based movement. A StepSequence is an ordered list of
 * elements, each offering speedup, keep-speed and slowdown step pairs. Its cache derives every
 * element's target speed and stopping distances, plus the sequence's top speed and minimum move
 * distance, and OnEnable marks it stale. A StepSequenceCollection caches its slowest and fastest
 * sequences and collection-wide top speed, minimum move distance and minimum move speed, all
 * computed from the sequence caches on first read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Left and right clips for one step plus the foot change after it; only the left clip's offset
/// distance and per-tick movement feed the cached values.
/// </summary>
public class StepPair : ScriptableObject {
	public StepSwitchMode		switchSideModeAfterStep;
	public SpriteAnimation		leftStepAnimations;
	public SpriteAnimation		rightStepAnimations;
}

public class StepSequence : ScriptableObject {
	[SerializeField]
	internal List<StepSequenceElementData>	stepData = new List<StepSequenceElementData>();
	
	internal bool	cached;
	/// <summary>
	/// The last element's target speed; valid only after CheckCache.
	/// </summary>
	internal float	_maxSpeed;
	internal float	_minMoveDist;
	
	public FirstStepSideMode	firstStepMode;

	/// <summary>
	/// Marks the cache stale whenever the asset is enabled, so the next read rebuilds it.
	/// </summary>
	private void OnEnable() {
		cached = false;
	}
}

[Serializable]
public class StepSequenceCollection {

	[SerializeField]
	internal List<StepSequence>	stepSequences = new List<StepSequence>();

	/// <summary>
	/// Derived fields, filled by CheckCache on the first read through the helpers below.
	/// </summary>
	internal StepSequence		fastestSequence;
	internal StepSequence		slowestSequence;
	internal bool				cached;
	internal float				possibleMaxSpeed;
	internal float				minMoveDistance;
	internal float				minMoveSpeed;
}

internal static class StepSequenceCollectionUtils {
	
	public static float GetMinMoveSpeed(this StepSequenceCollection stepSequenceCollection) {
		CheckCache(stepSequenceCollection);
		return stepSequenceCollection.minMoveSpeed;
	}
	
	public static float GetMinMoveDist(this StepSequenceCollection stepSequenceCollection) {
		CheckCache(stepSequenceCollection);
		return stepSequenceCollection.minMoveDistance;
	}
	
	public static float GetPossibleMaxSpeed(StepSequenceCollection stepSequenceCollection) {
		CheckCache(stepSequenceCollection);
		return stepSequenceCollection.possibleMaxSpeed;
	}
	
	public static StepSequence GetFastestSequence(this StepSequenceCollection stepSequenceCollection) {
		CheckCache(stepSequenceCollection);
		return stepSequenceCollection.fastestSequence;
	}
	
	/// <summary>
	/// Fills every collection-wide value at once. Each non-null sequence needs at least one
	/// element, because its own cache reads the first and last elements. A list with no usable
	/// entries leaves both sequences null, the top speed 0, and the minimum distance and speed at
	/// float.MaxValue.
	/// </summary>
	private static void CheckCache(StepSequenceCollection stepSequenceCollection) {
		if(stepSequenceCollection.cached) {
			return;
		}
		
		{
			// Every loop here skips null entries. Ties keep the first sequence
			// found.
			StepSequence slowest = null;
			float slowestSpeed = float.MaxValue;
			for(int i = 0; i < stepSequenceCollection.stepSequences.Count; i++) {
				StepSequence sequence = stepSequenceCollection.stepSequences[i];
				if(sequence == null) {
					continue;
				}
				
				float maxSpeed = StepSequenceUtils.GetMaxSpeed(sequence);
				if(maxSpeed < slowestSpeed) {
					slowest = sequence;
					slowestSpeed = maxSpeed;
				}
			}
			stepSequenceCollection.slowestSequence = slowest;
		}
		{
			StepSequence fastest = null;
			// Starting at 0 means a sequence whose top speed is 0 or less is never chosen as
			// fastest.
			float fastestSpeed = 0;
			for(int i = 0; i < stepSequenceCollection.stepSequences.Count; i++) {
				StepSequence sequence = stepSequenceCollection.stepSequences[i];
				if(sequence == null) {
					continue;
				}
				
				float maxSpeed = StepSequenceUtils.GetMaxSpeed(sequence);
				if(maxSpeed > fastestSpeed) {
					fastest = sequence;
					fastestSpeed = maxSpeed;
				}
			}
			stepSequenceCollection.fastestSequence = fastest;
		}

		float maxSpeedInCollection = 0f;
		for(int i = 0; i < stepSequenceCollection.stepSequences.Count; i++) 
		{
			if(stepSequenceCollection.stepSequences[i] == null) {
				continue;
			}
			maxSpeedInCollection = Mathf.Max(
				maxSpeedInCollection,
				StepSequenceUtils.GetMaxSpeed(stepSequenceCollection.stepSequences[i])
			);
		}
		stepSequenceCollection.possibleMaxSpeed = maxSpeedInCollection;

		float minDistanceInCollection = float.MaxValue;
		for(int i = 0; i < stepSequenceCollection.stepSequences.Count; i++) 
		{
			if(stepSequenceCollection.stepSequences[i] == null) {
				continue;
			}
			minDistanceInCollection = Mathf.Min(
				minDistanceInCollection,
				StepSequenceUtils.GetMinMoveDist(stepSequenceCollection.stepSequences[i])
			);
		}
		stepSequenceCollection.minMoveDistance = minDistanceInCollection;

		float minSpeedInCollection = float.MaxValue;
		for(int i = 0; i < stepSequenceCollection.stepSequences.Count; i++) 
		{
			if(stepSequenceCollection.stepSequences[i] == null) {
				continue;
			}
			// State 0's minimum speed is halfway between 0, since state -1 has no element, and the
			// first target speed; for example, 1.2 gives 0.6.
			float minSpeed = StepSequenceUtils.GetMinSpeedInState(stepSequenceCollection.stepSequences[i], 0);
			minSpeedInCollection = Mathf.Min(
				minSpeedInCollection, 
				minSpeed
			);
		}
		stepSequenceCollection.minMoveSpeed = minSpeedInCollection;
		
		stepSequenceCollection.cached = true;
	}

}

[Serializable]
public class StepSequenceElementData {
	public StepPair speedupStep;
	public StepPair slowdownStep;
	public StepPair keepSpeedStep;
	/// <summary>
	/// When set, GetNextStep carries a rise or fall into this element, and the speedup walk in
	/// UpdateCacheForItem may continue through it.
	/// </summary>
	public bool		keepAcceleration;
	/// <summary>
	/// Internal fields aren't serialized by Unity; UpdateCacheForItem fills them.
	/// </summary>
	internal float	minDistanceUntilStopForSameSpeed;
	internal float	minDistanceUntilStopForSpeedup;
	internal float	minDistanceUntilStopForSlowdown;
	internal float	targetSpeed;
}

internal static class StepSequenceUtils {
	
	public static float GetMinMoveDist(StepSequence stepSequence) {
		CheckCache(stepSequence);
		return stepSequence._minMoveDist;
	}
	
	public static float GetMaxSpeed(StepSequence stepSequence) {
		CheckCache(stepSequence);
		return stepSequence._maxSpeed;
	}

	/// <summary>
	/// Fills every element first. It then takes the last element's target speed as the top speed,
	/// and the first element's speedup distance as the minimum move distance, or its keep distance
	/// when it has no speedup pair. An empty list throws at the first-element read.
	/// </summary>
	public static void CheckCache(this StepSequence stepSequence) {
		if(stepSequence.cached) {
			return;
		}

		for(int i = 0; i < stepSequence.stepData.Count; i++) {
			UpdateCacheForItem(stepSequence, i);
		}

		StepSequenceElementData firstElementData = stepSequence.stepData[0];
		StepSequenceElementData lastElementData = stepSequence.stepData[stepSequence.stepData.Count - 1];
		
		stepSequence._maxSpeed = lastElementData.targetSpeed;
		
		if(firstElementData.speedupStep != null) {
			stepSequence._minMoveDist = firstElementData.minDistanceUntilStopForSpeedup;
		}
		else {
			stepSequence._minMoveDist = firstElementData.minDistanceUntilStopForSameSpeed;
		}
		
		stepSequence.cached = true;
	}
	
	/// <summary>
	/// Out-of-range ids return null before any cache work, and GetTargetSpeedForState turns that
	/// null into a speed of 0.
	/// </summary>
	public static StepSequenceElementData GetCached(this StepSequence stepSequence, int id) {
		if(id < 0 || id >= stepSequence.stepData.Count) {
			return null;
		}
		CheckCache(stepSequence);
		return stepSequence.stepData[id];
	}
	
	/// <summary>
	/// Midpoint between this state's target speed and the previous state's; for example, targets 2
	/// and 4 at states 1 and 2 give 3 for state 2.
	/// </summary>
	public static float GetMinSpeedInState(this StepSequence activeSequence, int currentStepStateId) {
		float targetSpeed = GetTargetSpeedForState(activeSequence, currentStepStateId);
		return Mathf.Lerp(GetTargetSpeedForState(activeSequence, currentStepStateId - 1), targetSpeed, 0.5f);
	}

	/// <summary>
	/// Midpoint toward the next state's speed; at the last state the next id is clamped, so the
	/// result equals that state's own target speed.
	/// </summary>
	public static float GetMaxSpeedInState(this StepSequence activeSequence, int currentStepStateId) {
		float currentTargetSpeed = GetTargetSpeedForState(activeSequence, currentStepStateId);
		float nextTargetSpeed = GetTargetSpeedForState(activeSequence, currentStepStateId + 1);
		return Mathf.Lerp(currentTargetSpeed, nextTargetSpeed, 0.5f);
	}
	
	public static float GetTargetSpeedForState(StepSequence stepSequence, int stateId) {
		if(stateId > stepSequence.stepData.Count - 1) {
			stateId = stepSequence.stepData.Count - 1;
		}
		
		StepSequenceElementData elementData = GetCached(stepSequence, stateId);
		if(elementData == null) {
			return 0f;
		}
		else {
			return elementData.targetSpeed;
		}
	}
	
	/// <summary>
	/// Derives one element's stopping distances from left clip offset distances. Slowdown sums,
	/// from this element down to element 1, each slowdown or else keep pair. Same-speed adds one
	/// keep step. Speedup walks upward and adds the slowdown sum; the last element reuses
	/// same-speed. Example: keep steps of 1.0 at elements 1 and 2 give element 2 a slowdown of 2.0
	/// and same-speed of 3.0.
	/// </summary>
	private static void UpdateCacheForItem(StepSequence stepSequence, int itemId) {
		StepSequenceElementData elementData = stepSequence.stepData[itemId];
		
		// SLOWDOWN
		int slowdownId = itemId;
		float minTimeForSlowdown = 0f;
		while(slowdownId > 0) {
			StepSequenceElementData currentElementData = stepSequence.stepData[slowdownId];
			if(currentElementData == null) {
				break;
			}
			
			slowdownId--;

			StepPair currentAnim = currentElementData.slowdownStep;
			if(currentAnim == null) {
				currentAnim = currentElementData.keepSpeedStep;
			}

			if(currentAnim != null) {
				minTimeForSlowdown += currentAnim.leftStepAnimations.fullOffsetDistance;
			}
		}
		elementData.minDistanceUntilStopForSlowdown = minTimeForSlowdown;
		
		// WITH SAME SPEED
		float minTimeWithSameSpeed = 0f;
		StepPair sameSpeedAnim = elementData.keepSpeedStep;
		if(sameSpeedAnim != null) {
			minTimeWithSameSpeed += sameSpeedAnim.leftStepAnimations.fullOffsetDistance;
		}
		minTimeWithSameSpeed += elementData.minDistanceUntilStopForSlowdown;
		elementData.minDistanceUntilStopForSameSpeed = minTimeWithSameSpeed;
		
		// SPEEDUP
		if(itemId == stepSequence.stepData.Count - 1) {
			elementData.minDistanceUntilStopForSpeedup = elementData.minDistanceUntilStopForSameSpeed;
		}
		else
		{
			int speedupId = itemId;
			float minTimeForSpeedup = 0f;
			// Set once a step has been counted; from then on the walk stops at the first element
			// without keepAcceleration.
			bool isFirstElement = false;
			while(speedupId < stepSequence.stepData.Count - 1) {
				StepSequenceElementData currentElementData = stepSequence.stepData[speedupId];
				if(currentElementData == null) {
					break;
				}

				if(isFirstElement && !currentElementData.keepAcceleration) {
					break;
				}

				speedupId++;

				StepPair currentAnim = currentElementData.speedupStep;
				if(currentAnim == null) {
					currentAnim = currentElementData.keepSpeedStep;
				}

				if(currentAnim != null) {
					minTimeForSpeedup += currentAnim.leftStepAnimations.fullOffsetDistance;
					isFirstElement = true;
				}
			}
			minTimeForSpeedup += elementData.minDistanceUntilStopForSlowdown;
			elementData.minDistanceUntilStopForSpeedup = minTimeForSpeedup;
		}
		
		
		// Target speed uses the keep pair, else speedup, else slowdown, dividing the left clip's
		// movement per tick by the tick length; 0.1 per tick at a tickDeltaTime of 0.02 gives 5.
		StepPair currentStepPair = null;
		if(elementData.keepSpeedStep != null) {
			currentStepPair = elementData.keepSpeedStep;
		}
		else if(elementData.speedupStep != null) {
			currentStepPair = elementData.speedupStep;
		}
		else if(elementData.slowdownStep != null) {
			currentStepPair = elementData.slowdownStep;
		}
		
		float targetSpeed = 0f;
		if(currentStepPair) {
			targetSpeed = currentStepPair.leftStepAnimations.movementPerTick / FirstInstance<FrameTickManager>.Object.tickDeltaTime;
		}
		
		elementData.targetSpeed = targetSpeed;
	}
}
