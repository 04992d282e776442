using UnityEngine;

public class DestroyState : AutoSystemData<DestroyState>, IPoolReturnHandler
{
	/// <summary>
	/// Read by DestroySystem_EndOfUpdate, which destroys the object when this is set.
	/// </summary>
	public bool willBeDestroyed;

	/// <summary>
	/// Cleared when returned to the pool, so a reused object is not destroyed again at once.
	/// </summary>
	public void ResetForPooling()
	{
		willBeDestroyed = false;
	}
}
