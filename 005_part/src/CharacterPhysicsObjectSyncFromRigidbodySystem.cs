using Playables;

/// <summary>
/// Sync from rigidbody to state and component.
/// </summary>
public class CharacterPhysicsObjectSyncFromRigidbodySystem : UpdateSystem
{
    public override void OnUpdate()
    {
        ForEach((CharacterPhysicsRigidbodyState obj) =>
        {
            // Requires physicsObject to be set on every state, since it is dereferenced without a
            // check.
            CharacterPhysicsRigidbodyStateUtils.SyncFromRigidbodyToState(obj, obj.physicsObject.physicsRigidbody);
        });
    }
}
