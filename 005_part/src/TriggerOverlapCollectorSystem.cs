/*
 * Each update rebuilds a TriggerOverlapCollector's list of overlapping 2D colliders, first copying
 * the old list into prevColliders so overlaps from both this update and the last stay readable.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using Unity.Collections;




public class TriggerOverlapCollectorSystem : SimpleSystem<TriggerOverlapCollector>
{
	ContactFilter2D cf;
	
	public override void Register()
	{
		// The filter is set to accept every collider before base registration runs.
		cf.NoFilter();
		base.Register ();
	}
	

	/// <summary>
	/// A fixed buffer shared by all instances; at most 128 overlaps are recorded per collider, and
	/// any beyond that are dropped.
	/// </summary>
	Collider2D[] results = new Collider2D[128];
	protected override void OnUpdateInstance(TriggerOverlapCollector obj)
	{
		Collider2D col = obj.GetComponent<Collider2D>();;
		
		// The old list must be copied before colliders is cleared, or prevColliders would end up
		// empty.
		obj.prevColliders.Clear();
		obj.prevColliders.AddRangeNonAlloc(obj.colliders);
		obj.colliders.Clear();
		
		int num = col.OverlapCollider(cf, results);
		
		for (int i = 0; i < num; i++)
		{
			obj.colliders.Add(results[i]);
		}
	}
}
