using UnityEngine;

public class DestroyState : AutoSystemData<DestroyState>
{
	/// <summary>
	/// Read by DestroySystem_EndOfUpdate, which destroys the object when this is set.
	/// </summary>
	public bool willBeDestroyed;
}
