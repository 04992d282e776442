using UnityEngine;

/// <summary>
/// Character input object methods.
/// </summary>
public static class CharacterInputObjectUtils
{
    /// <summary>
    /// Sync current collider settings to the instance so it can be used.
    /// </summary>
    public static void SyncSettings(CharacterInputObjectState inputObjectState)
    {
        // safety check
        if (!inputObjectState.inputObject)
            return;
        
        // The collider takes the resolved settings, which are the override or else the manager
        // defaults, so it never reads overrideColliderSettings directly.
        CharacterInputColliderUtils.ApplyToCollider(
            characterInputColliderSettings: inputObjectState.currentColliderSettings,
            collider: inputObjectState.inputObject.inputCollider
        );
    }
    
    /// <summary>
    /// Update the collider position to match the renderer position.
    /// </summary>
    public static void UpdatePositionAndRotation(CharacterInputObjectState inputObjectState)
    {
        // safety check
        if (!inputObjectState.inputObject)
            return;
        
        // this object should always update its rigidbody position
        inputObjectState.inputObject.physicsRigidbody.position = inputObjectState.animationPlayer.transform.position;
        
        // if set to move with the representation, update the main transform as well
        if (inputObjectState.syncInputTransform)
            inputObjectState.inputObject.transform.position = inputObjectState.animationPlayer.transform.position;
        
        // there's a choice in how the rotation behaves
        if (inputObjectState.currentColliderSettings.inheritRotation)
        {
            // update only the physics object rotation
            inputObjectState.inputObject.physicsRigidbody.rotation = SpriteAnimationPlayerMovementUtils.GetActualAngle(inputObjectState.animationPlayer, lockRotationToActualFrameRotation: true);
        }
        else
        {
            // update holder transform
            inputObjectState.inputObject.transform.rotation = inputObjectState.rotationReferenceObject.transform.rotation;
        }
    }
    
    /// <summary>
    /// Override input collider settings with a specific type.
    /// Will use manager defaults if null.
    /// </summary>
    public static void OverrideInputColliderSettings(
        CharacterInputObjectState inputObjectState,
        CharacterInputColliderSettings newSettings
    )
    {
        // Returning early on equal settings skips a reset; without it a repeated call would zero
        // the rotation every time.
        if (newSettings == inputObjectState.overrideColliderSettings) return;
        // The defaults live on the manager, so without it there is nothing to fall back to and the
        // override is not stored at all.
        if (!CharacterManager.Object) return;
        
        // set overrides
        inputObjectState.overrideColliderSettings = newSettings;
        
        // set the used settings to the new settings or just the defaults if it's null
        inputObjectState.currentColliderSettings = inputObjectState.overrideColliderSettings
            ?? CharacterManager.Object.defaultInputColliderSettings;
        
        // update the input object
        SyncSettings(inputObjectState);
        // Rotation is zeroed before the sync so that whichever of the transform or the rigidbody
        // is not driven by the new settings does not keep a stale angle.
        ResetRotation(inputObjectState);
        UpdatePositionAndRotation(inputObjectState);
    }
    
    /// <summary>
    /// Create an input object if needed, or destroy if not.
    /// </summary>
    public static void CreateOrDestroyInputObjectIfNeeded(CharacterInputObjectState inputObjectState)
    {
        // The object exists only while the collider is wanted and the state is active, so
        // disabling either one returns it to the pool.
        bool shouldBeEnabled = inputObjectState.inputColliderEnabled && inputObjectState.isActiveAndEnabled;
        
        if (shouldBeEnabled)
        {
            // let's create an object if it's missing
            if (!inputObjectState.inputObject)
            {
                // The pool spawns it at the state's position, and the full sync below moves it
                // onto the animation player.
                inputObjectState.inputObject = CharacterManager.Object.inputObjectPool
                    .Get<CharacterInputObject>(inputObjectState.transform.position);
                
                // set the owner of the element
                SetOwner(inputObjectState, inputObjectState.gameObject);
                
                // setup synced data once to avoid glitchiness
                SyncSettings(inputObjectState);
                // Pooled objects can come back with the rotation left by their last user, so it is
                // cleared before the first sync.
                ResetRotation(inputObjectState);
                UpdatePositionAndRotation(inputObjectState);
            }
        }
        else
        {
            // destroy
            if (inputObjectState.inputObject)
            {
                // The owner is cleared after the return, while inputObject is still set, because
                // SetOwner reads it; the field is nulled last.
                CharacterManager.Object.inputObjectPool.Return(inputObjectState.inputObject);
                SetOwner(inputObjectState, null);
                inputObjectState.inputObject = null;
            }
        }
        
        // the state will be enabled only if the input object needs it
        inputObjectState.inputState.enabled = shouldBeEnabled;
    }
    
    /// <summary>
    /// Zeroes both the transform rotation and the rigidbody rotation, because
    /// UpdatePositionAndRotation writes only one of them depending on inheritRotation.
    /// </summary>
    private static void ResetRotation(CharacterInputObjectState inputObjectState)
    {
        if (!inputObjectState.inputObject)
            return;
        
        inputObjectState.inputObject.transform.rotation = Quaternion.identity;
        inputObjectState.inputObject.physicsRigidbody.rotation = 0f;
    }
    
    /// <summary>
    /// Set the input object to an owner object.
    /// </summary>
    public static void SetOwner(CharacterInputObjectState inputObjectState, GameObject newOwner)
    {
        // This requires inputObject to be non-null; there is no guard here, so callers must check
        // first.
        var c = inputObjectState.inputObject;
        c.owner = newOwner;
        // A destroyed owner is a Unity "fake null", so the ternary stores a real null in the
        // redirect target instead of a dead reference.
        c.GetComponent<InputRedirect>().target = c.owner ? c.owner : null;
    }
    
    /// <summary>
    /// Set the input collider as active or not.
    /// </summary>
    public static void SetInputColliderEnabled(this CharacterInputObjectState inputObjectState, bool value)
    {
        // The flag is stored before the create or destroy step, because that step reads it.
        inputObjectState.inputColliderEnabled = value;
        
        // make sure the object is created and controlled by the runtime enabled state
        CreateOrDestroyInputObjectIfNeeded(inputObjectState);
    }
}
