/*
 * Destroys each object flagged willBeDestroyed, through InstantiatorUtils when it carries an
 * InstantiatorReference and with Object.Destroy otherwise.
 */
using UnityEngine;

public class DestroySystem_EndOfUpdate : SimpleSystem<DestroyState>
{
	protected override void OnUpdateInstance (DestroyState obj)
	{
		if (obj.willBeDestroyed)
		{
			if ( obj.GetComponent<InstantiatorReference>() )
			{
				InstantiatorUtils.Destroy(obj.gameObject);
			}
			else
			{
				UnityEngine.Object.Destroy(obj.gameObject);
			}
		}
	}
}
