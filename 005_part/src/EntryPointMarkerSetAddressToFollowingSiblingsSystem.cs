/*
 * Copies a marker's entry point address onto the siblings that follow it, stopping at the next
 * marker or where no sibling is found.
 */
using Playables.Actions;
using UnityEngine;

public class EntryPointMarkerSetAddressToFollowingSiblingsSystem : SimpleSystem<EntryPointMarker>
{
	protected override void OnUpdateInstance(EntryPointMarker obj)
	{
		if (obj.siblingAddressesSet)
		{
			return;
		}
		var thisAddress = obj.GetComponent<EntryPointAddressComponent>();
		var siblingIndex = SiblingIndexUtils.GetSiblingIndex(obj.gameObject);
		while (true)
		{
			siblingIndex++;
			var sibling = SiblingIndexUtils.GetSiblingWithId(obj.gameObject, siblingIndex);
			if (!sibling || sibling.GetComponent<EntryPointMarker>())
			{
				break;
			}
			var siblingAddress = sibling.GetComponent<EntryPointAddressComponent>();
			if (siblingAddress)
			{
				siblingAddress.address = thisAddress.address;
			}
		}
		// Setting the flag keeps this marker's copy from running again on later updates.
		obj.siblingAddressesSet = true;
	}
}
