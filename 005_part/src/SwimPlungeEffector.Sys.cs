/*
 * Sends swimming characters that overlap a plunge effector's collider into PrepareForDivingUp.
 */
using UnityEngine;

public class SwimPlungeEffectorSystem : SimpleSystem<SwimPlungeEffector>
{
    /// <summary>
    /// Overlap buffer reused across calls; overlaps beyond its 256 slots are not reported.
    /// </summary>
    private Collider2D[] results = new Collider2D[256];
    private ContactFilter2D cf;
    
    public override void Register()
    {
        base.Register();
    }

    protected override void OnUpdateInstance(SwimPlungeEffector obj)
    {
        cf.NoFilter();
        // The filter is reset and limited to the Unity layer for CharacterPhysicsLayer.Layer1 on
        // every call; 1 << layer turns the layer index into a mask bit.
        cf.SetLayerMask(1 << FirstInstance<LayerManager>.Object.GetUnityLayer(CharacterPhysicsLayer.Layer1));
        Collider2D col = obj.GetComponent<Collider2D>();
        var arraySize = col.OverlapCollider(cf, results);
        for (int i = 0; i < arraySize; i++)
        {
            Rigidbody2D body = results[i].attachedRigidbody;
            // Colliders on the effector's own body are skipped.
            if (body == col.attachedRigidbody)
            {
                continue;
            }
            
            var state = body.GetComponent<SwimCharacterState>();
            // Only Swimming characters react; bodies without a SwimCharacterState are ignored.
            if (state && state.currentState == SwimCharacterState.State.Swimming)
            {
                state.targetState = SwimCharacterState.State.PrepareForDivingUp;
            }
        }
    }
}
