/*
 * Holds the 2D colliders overlapping this object, plus a previous list.
 * TriggerColliderOwnerCollector reads colliders to find their owners.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerOverlapCollector : AutoSystemData<TriggerOverlapCollector>
{
    internal List<Collider2D> prevColliders = new List<Collider2D>();
    internal List<Collider2D> colliders = new List<Collider2D>();
}
