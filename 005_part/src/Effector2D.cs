/*
 * Each frame, fills the Rigidbody2DGroup on the same object with the rigidbodies overlapping that
 * object's trigger colliders marked usedByEffector. HoleEffector2D later reads this group.
 */
using System.Collections.Generic;
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;

public class Effector2D : AutoSystemData<Effector2D>
{
    
}

public class Effector2DSystem : SimpleSystem<Effector2D>
{
    /// <summary>
    /// At most 512 overlaps per collider are returned. Any beyond that are not collected.
    /// </summary>
    private readonly Collider2D[] results = new Collider2D[512];
    /// <summary>
    /// This list is reused and refilled on every call, so no new list is allocated per frame.
    /// </summary>
    private readonly List<Collider2D> colliders = new List<Collider2D>();

    private ContactFilter2D contactFilter;

    public override void Register()
    {
        base.Register();
        
        // NoFilter puts no layer, depth or trigger restriction on the overlap query.
        contactFilter.NoFilter();
    }

    protected override void OnUpdateInstance(Effector2D obj)
    {
        obj.GetComponents(colliders);
        
        var targetBody = obj.GetComponent<Rigidbody2DGroup>();
        // The group is rebuilt from scratch each frame, so it only holds the current overlaps.
        targetBody.bodies.Clear();
        
        for (int i = 0; i < colliders.Count; i++)
        {
            var col = colliders[i];

            if (!col.usedByEffector || !col.isTrigger)
            {
                continue;
            }
            
            var count = col.OverlapCollider(contactFilter, results);

            for (int j = 0; j < count; j++)
            {
                if (results[j].attachedRigidbody)
                {
                    // There is no de-duplication, so a body touching two effector colliders
                    // appears twice.
                    targetBody.bodies.Add(results[j].attachedRigidbody);
                }
            }
        }
    }
}
