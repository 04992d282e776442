/*
 * Pushes each state's simulated velocity onto its physics object's rigidbody every update,
 * skipping states that have no physics object attached.
 */
using Playables;

/// <summary>
/// Sync from state to rigidbody.
/// </summary>
public class CharacterPhysicsObjectSyncToRigidbodySystem: UpdateSystem
{
    public override void OnUpdate()
    {
        ForEach((CharacterPhysicsRigidbodyState obj) =>
        {
            if (obj.physicsObject == null)
                return;
            CharacterPhysicsRigidbodyStateUtils.SyncVelocityFromStateToRigidbody(obj, obj.physicsObject.physicsRigidbody);
        });
    }
}
