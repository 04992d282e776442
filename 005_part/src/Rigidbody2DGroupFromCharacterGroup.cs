/*
 * Each update clears the Rigidbody2DGroup and refills it with the physicsRigidbody of every
 * CharacterGroup member whose physicsRigidbodyState points to a physics object.
 */
using UnityEngine;

public class Rigidbody2DGroupFromCharacterGroup : AutoSystemData<Rigidbody2DGroupFromCharacterGroup>
{

    public class Sys : SimpleSystem<Rigidbody2DGroupFromCharacterGroup>
    {
        protected override void OnUpdateInstance(Rigidbody2DGroupFromCharacterGroup obj)
        {
            var charGroup = obj.GetComponent<CharacterGroup>();
            var rigidbodyGroup = obj.GetComponent<Rigidbody2DGroup>();

            rigidbodyGroup.bodies.Clear();
            
            for (int i = 0; i < charGroup.groupObjects.Count; i++)
            {
                // Members without a physics object are skipped rather than added as a null entry.
                if (charGroup.groupObjects[i].physicsRigidbodyState.physicsObject)
                {
                    rigidbodyGroup.bodies.Add(charGroup.groupObjects[i].physicsRigidbodyState.physicsObject.physicsRigidbody);
                }
            }
        }
    }
}
