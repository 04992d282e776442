/*
 * Copies the current input events into every line object of the targeted simulation group, so each
 * line sees the same events.
 */
using Playables.Actions;
using UnityEngine;

public class CopyInputEventsToLines : AutoSystemData<CopyInputEventsToLines>
{
	public class Sys : SimpleSystem<CopyInputEventsToLines>
	{
		protected override void OnUpdateInstance(CopyInputEventsToLines obj)
		{
			var target = obj.GetComponent<Fluid1DGroupTarget>();
			// Without a target group there is nothing to copy into, so the instance is skipped.
			if (!target.targetGroup)
			{
				return;
			}
			var  fluidGroup   = target.targetGroup.GetComponent<LineSimulation>();
			var eventInputSource = obj.GetComponent<InputEventSource>();
			// An InputEventSource, when present, picks the source object; otherwise the first
			// InputManager's object supplies the events.
			var input = (eventInputSource ? eventInputSource.eventSourceObject : FirstInstance<InputManager>.Object.gameObject).GetComponent<InputEventCollection>();
			for (int j = 0; j < fluidGroup.lineObjects.Count; j++)
			{
				var lineReceiver = fluidGroup.lineObjects[j].GetComponent<InputEventCollection>();
				// Clearing first replaces the previous update's events instead of appending to
				// them.
				lineReceiver.events.Clear();
				lineReceiver.events.AddRangeNonAlloc(input.events);
			}
		}
	}
}
