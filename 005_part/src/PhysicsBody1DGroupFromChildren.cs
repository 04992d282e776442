/*
 * Each update passes the group's list to GetComponentsInChildren, filling it with the
 * PhysicsBody1D components on this object and its children.
 */
using UnityEngine;

public class PhysicsBody1DGroupFromChildren : AutoSystemData<PhysicsBody1DGroupFromChildren>
{
    public class Sys : SimpleSystem<PhysicsBody1DGroupFromChildren>
    {
        protected override void OnUpdateInstance(PhysicsBody1DGroupFromChildren obj)
        {
            var group = obj.GetComponent<PhysicsBody1DGroup>();
            
            obj.GetComponentsInChildren(group.objects);
        }
    }
}
