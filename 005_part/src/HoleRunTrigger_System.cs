/*
 * Each update, finds colliders on the set physics layer that overlap this object's Collider2D.
 * Every matching character is given the jump-into-hole state as next state, in run mode, aimed at
 * the set hole. Characters already in that state are left alone, so their target is not reassigned
 * mid-jump.
 */
using UnityEngine;

public class HoleRunTrigger_System : SimpleSystem<HoleRunTrigger>
{
    /// <summary>
    /// Shared result buffer; OverlapCollider fills at most 1024 and returns the count, so only that
    /// many entries are read.
    /// </summary>
    static Collider2D[] results = new Collider2D[1024];

    protected override void OnUpdateInstance(HoleRunTrigger obj)
    {
        // Turns the game layer into a Unity layer index and a one-bit mask; layer 8 gives 256.
        var filter = new ContactFilter2D {useLayerMask = true, layerMask = 1 << LayerManagerUtils.GetUnityLayer(FirstInstance<LayerManager>.Object, obj.layer)};
        var count = Physics2D.OverlapCollider(obj.GetComponent<Collider2D>(), filter, results);

        for (var i = 0; i < count; i++)
        {
            if (results[i].attachedRigidbody)
            {
                var physicsObject = results[i].attachedRigidbody.GetComponent<CharacterPhysicsObject>();
                if (physicsObject)
                {
                    // The Character is taken from the physics object's owner, not from the
                    // rigidbody's own object.
                    var character = physicsObject.owner.GetComponent<Character>();
                    
                    if (obj.useGroupFilter && character.group != obj.groupFilter)
                        continue;

                    if (!(character.animationFsm.currentState is CharacterStateJumpIntoHole))
                    {
                        var target = character.animationFsm.GetState<CharacterStateJumpIntoHole>();
                        target.jumpMode = JumpMode.Run;
                        target.targetHoleObject = obj.hole.gameObject;
                        // Only queues the state through nextState; no switch happens here.
                        character.animationFsm.nextState = target;
                    }
                }
            }
        }
    }
}
