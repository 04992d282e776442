/*
 * Each update fills the Rigidbody2DGroup list through GetComponentsInChildren with the Rigidbody2D
 * components on this object and its children.
 */
using UnityEngine;

public class Rigidbody2DGroupFromChildren : AutoSystemData<Rigidbody2DGroupFromChildren>
{
    public class Sys : SimpleSystem<Rigidbody2DGroupFromChildren>
    {
        protected override void OnUpdateInstance(Rigidbody2DGroupFromChildren obj)
        {
            var group = obj.GetComponent<Rigidbody2DGroup>();
            
            obj.GetComponentsInChildren(group.bodies);
        }
    }
}
