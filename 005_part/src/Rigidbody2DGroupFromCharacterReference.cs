/*
 * Each update resolves targetObject through GameObjectReferenceUtils.GetObjectOrReference and
 * rebuilds the Rigidbody2DGroup from it, so the list holds at most one body.
 */
using UnityEngine;

/// <summary>
/// This can be used to generate a Rigidbody2DGroup from
/// a character reference.
/// </summary>
public class Rigidbody2DGroupFromCharacterReference : AutoSystemData<Rigidbody2DGroupFromCharacterReference>
{
    public GameObject targetObject;

    public class Sys : SimpleSystem<Rigidbody2DGroupFromCharacterReference>
    {
        protected override void OnUpdateInstance(Rigidbody2DGroupFromCharacterReference obj)
        {
            var rigidbodyGroup = obj.GetComponent<Rigidbody2DGroup>();
            var targetObject = GameObjectReferenceUtils.GetObjectOrReference(obj.targetObject);
                
            // Clearing first means an unresolved target leaves the group empty instead of holding
            // the previous update's body.
            rigidbodyGroup.bodies.Clear();

            if (targetObject)
            {
                rigidbodyGroup.bodies.Add(targetObject.GetComponent<Rigidbody2D>());
            }
        }
    }
}
