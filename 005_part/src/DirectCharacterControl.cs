using UnityEngine;

public class DirectCharacterControl : AutoSystemData<DirectCharacterControl>
{
	public bool requireClickOnEmpty = false;
	/// <summary>
	/// Only the group's first character is steered.
	/// </summary>
	public GameObject targetGroupObject; //##hack only control the group's first character
}
