/*
 * EntryPointMarkerReference stores a link to an entry point marker object; the system fills that
 * link with the nearest earlier sibling that carries an EntryPointMarker.
 */
using Playables.Actions;
using UnityEngine;

public class EntryPointMarkerReference : AutoSystemData<EntryPointMarkerReference>
{
	public GameObject entryPointMarkerObject;
}

public class EntryPointMarkerReferenceFindInPreviousSiblings : AutoSystemData<EntryPointMarkerReferenceFindInPreviousSiblings>
{
	public class Sys : SimpleSystem<EntryPointMarkerReferenceFindInPreviousSiblings>
	{
		protected override void OnUpdateInstance(EntryPointMarkerReferenceFindInPreviousSiblings obj)
		{
			var reference = obj.GetComponent<EntryPointMarkerReference>();
			// An already set reference is kept, so the search stops running once it has succeeded.
			if (reference.entryPointMarkerObject != null)
			{
				return;
			}
			var siblingIndex = SiblingIndexUtils.GetSiblingIndex(obj.gameObject);
			while (siblingIndex >= 0)
			{
				// Decrementing before the lookup starts the search at the sibling just before this
				// one.
				siblingIndex--;
				var sibling = SiblingIndexUtils.GetSiblingWithId(obj.gameObject, siblingIndex);
				if (sibling && sibling.GetComponent<EntryPointMarker>())
				{
					reference.entryPointMarkerObject = sibling;
					return;
				}
			}
		}
	}
}
