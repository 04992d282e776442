/*
 * Each frame this collects touched clap objects into the WaveObjectList on this object. On the
 * first pointer-down of the frame it launches a wave. That is an end wave over all sibling claps,
 * after which the scheme is marked finished, once enough targets are gathered, and otherwise a
 * normal wave from one target. NormalWave and EndWave both clear the shared target list after
 * creating their wave. Because of that, the reset loop at the end of OnUpdate only reaches targets
 * still waiting for a wave.
 */
using UnityEngine;

using Playables;

public class Input_NewClapExtend : InputScheme
{
	public GameObject waveEndObject;
	public GameObject waveObject;
	public Vector2 endWaveStartPos;
	public GameObject targetCountObject;
	public GameObject readyForEndCondition;
	
	/// <summary>
	/// Static, so every instance shares one sorter; its direction is overwritten right before each
	/// Sort.
	/// </summary>
	private static CompareAlongDirection directionSorter = new CompareAlongDirection();

	/// <summary>
	/// Fraction of the IntValue count that must be collected before an end wave; with a value of 20
	/// and 0.9, at least 18 targets are needed.
	/// </summary>
	public float threshold = 0.9f;

	public override void OnUpdate()
	{
		base.OnUpdate();

		var waveObjectList = GetComponent<WaveObjectList>();
		var inputManager = FirstInstance<InputManager>.Object;
		var inputHandles = inputManager.inputHandles;
		foreach (var item in inputHandles)
		{
			var pressedState = item.Value.GetComponent<InputHandlePressedState>();
			if (pressedState.IsPointerPressed)
			{
				var touchState = pressedState.GetComponent<InputHandleTouchState>();
				var list = touchState.touchedObjects;
				foreach (var touchedObject in list) 
				{
					var clap = touchedObject.GetComponent<NewClap>();
					if (clap)
					{
						// A clap qualifies while Standing, or in any state when its clapCount is
						// -1.
						if (clap.currentState == NewClap.State.Standing 
							|| clap.clapCount == -1)
						{
							// Touched objects are seen again every frame the pointer stays down,
							// so duplicates are skipped.
							if (!waveObjectList.targetObjects.Contains(touchedObject))
							{
								waveObjectList.targetObjects.Add(touchedObject);
							}
						}
					}
				}
			}
		}
		
		var inputEventCollection = inputManager.GetComponent<InputEventCollection>();
		var events = inputEventCollection.events;
		// Only the first PointerDown is handled, so at most one wave starts per frame.
		for (int i = 0; i < events.Count; i++)
		{
			InputEventData eventData = events[i];
			if (eventData.type == InputEventType.PointerDown)
			{
				if (IsReadyForEnd())
				{
					EndWave();
					break;
				}
				else
				{
					NormalWave(eventData.inputHandleObject.GetComponent<InputHandlePositionState>().position);
					break;
				}
			} 
		}

		// Targets left here got no wave this frame; each has its count zeroed, and standing ones
		// are asked to clap at mid position and end in Ready.
		var targets = waveObjectList.targetObjects;
		for (int i = 0; i < targets.Count; i++)
		{
			var clap = targets[i].GetComponent<NewClap>();
			clap.clapCount = 0;
			
			if (clap.currentState == NewClap.State.Standing)
			{
				clap.requestedClapPosition = ClapPosition.Mid;
				clap.clapEndMode = ClapEndMode.Ready;
			}
		}
	}

	void NormalWave(Vector2 inputPos)
	{
		var waveObjectList = GetComponent<WaveObjectList>();
		var count = waveObjectList.targetObjects.Count;
		// With no targets nothing is created and the list stays as it is.
		if (count == 0) return;

		Vector2 startPos;
		float angle = 0;
		// With a linear delay, the wave starts at the target with the smallest projection on the
		// direction and is aimed along it; for direction (1,0), targets at x=2 and x=-3 give a
		// start at x=-3.
		if (waveObject.GetComponent<WaveDelayLinear>())
		{
			var dir = GetComponent<Direction2D>().direction;
			GameObject best = null;
			float bestDot = float.MaxValue;
			for (int i = 0; i < count; i++)
			{
				var currentPos = (Vector2)waveObjectList.targetObjects[i].transform.position;
				var dot = Vector2.Dot(currentPos, dir);
				if (dot < bestDot)
				{
					bestDot = dot;
					best = waveObjectList.targetObjects[i];
				}
			}

			angle = mathutils.vectorToAngle(dir);
			startPos = best.transform.position;
		}
		else
		{
			// Otherwise the start is the target nearest the input position, using squared
			// distances, and the angle stays 0.
			GameObject closest = null;
			float closestDistance = float.MaxValue;
			for (int i = 0; i < count; i++)
			{
				var distance = ((Vector2)waveObjectList.targetObjects[i].transform.position - inputPos).sqrMagnitude;
				if (distance < closestDistance)
				{
					closestDistance = distance;
					closest = waveObjectList.targetObjects[i];
				}
			}

			startPos = closest.transform.position;
		}
		
		WaveUtils.CreateWave(waveObject.GetComponent<WaveComponent>(), gameObject, 
			startPos, angle);

		waveObjectList.targetObjects.Clear();
	}
	
	bool IsReadyForEnd()
	{
		// The optional condition object blocks the end wave while its BoolValue is false.
		if (readyForEndCondition && !readyForEndCondition.GetComponent<BoolValue>().isTrue)
		{
			return false;
		}
		
		var waveObjectList = GetComponent<WaveObjectList>();
		if (waveObjectList.targetObjects.Count == 0)
		{
			return false;
		}

		if (targetCountObject)
		{
			// A value of 10 with threshold 0.9 gives 9, so 8 targets return false and 9 return
			// true.
			var max = targetCountObject.GetComponent<IntValue>().value * threshold;
			if (waveObjectList.targetObjects.Count < max)
			{
				return false;
			}
		}
		
		return true;
	}
	
	void EndWave()
	{
		var waveObjectList = GetComponent<WaveObjectList>();
		// The list is non-empty here because IsReadyForEnd checked it; every NewClap child of the
		// first target's parent is then added.
		var parent = waveObjectList.targetObjects[0].transform.parent.gameObject;
		for (int i = 0; i < parent.transform.childCount; i++)
		{
			var child = parent.transform.GetChild(i).gameObject;
			var clap = child.GetComponent<NewClap>();
			if (clap)
			{
				// Select the ones that aren't selected yet.
				if (!waveObjectList.targetObjects.Contains(child))
				{
					waveObjectList.targetObjects.Add(child);
				}
			}
		}

		var wave = waveEndObject.GetComponent<WaveComponent>();
		Vector2 startPos;
		float angle = 0;
		// The branch depends on the normal wave object's WaveDelayLinear, while the wave created
		// is the end wave object's.
		if (waveObject.GetComponent<WaveDelayLinear>())
		{
			var dir = GetComponent<Direction2D>().direction;
			directionSorter.direction = dir;
			// After sorting with CompareAlongDirection, the first element becomes the start
			// position.
			waveObjectList.targetObjects.Sort(directionSorter);
			startPos = waveObjectList.targetObjects[0].transform.position;
			angle = mathutils.vectorToAngle(dir);
		}
		else
		{
			// Without a linear delay the end wave uses the fixed inspector position and angle 0.
			startPos = endWaveStartPos;
		}
		
		WaveUtils.CreateWave(wave, gameObject, startPos, angle);

		waveObjectList.targetObjects.Clear();
		GetComponent<FinishedState>().isFinished = true;
	}
}
