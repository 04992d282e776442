/*
 * Keeps a character's stored physics state and its pooled Rigidbody2D in step, in both directions.
 * The state holds position, velocity, sleep, friction, kinematic flags, radius and layer even
 * while no physics object is attached; GetPhysicsObject takes one from the pool and pushes all of
 * those values onto it, and ReleasePhysicsObject copies the body's position, velocity and sleep
 * back before returning it. While a body is attached, the setters write the new value into the
 * state and then sync it to the body at once. Forces are only accumulated into forceThisFrame, and
 * positions and velocities may be written to either side depending on whether a body is attached.
 */
using UnityEngine;

public static class CharacterPhysicsRigidbodyStateUtils
{
    public static void SyncFromRigidbodyToState(CharacterPhysicsRigidbodyState physicsRigidbodyState, Rigidbody2D physicsRigidbody)
    {
        // Unity's overloaded bool test, so both a null reference and a destroyed body skip the
        // copy and leave the state unchanged.
        if (!physicsRigidbody)
        {
            return;
        }

        physicsRigidbodyState.currentPosition = physicsRigidbody.position;
        physicsRigidbodyState.currentVelocity = physicsRigidbody.velocity;
        physicsRigidbodyState.isSleeping = physicsRigidbody.IsSleeping();
    }

    public static void SyncVelocityFromStateToRigidbody(CharacterPhysicsRigidbodyState physicsRigidbodyState, Rigidbody2D physicsRigidbody)
    {
        if (!physicsRigidbody)
        {
            return;
        }

        // A body the state records as sleeping gets no velocity written, so the stored velocity is
        // not pushed onto it.
        if (!physicsRigidbodyState.isSleeping)
        {
            physicsRigidbody.velocity = physicsRigidbodyState.currentVelocity;
        }
    }

    public static void SyncFriction(CharacterPhysicsRigidbodyState physicsRigidbodyState)
    {
        if (physicsRigidbodyState.physicsObject == null)
        {
            return;
        }

        physicsRigidbodyState.physicsObject.frictionJoint.maxForce = physicsRigidbodyState.maxFrictionForce;
    }

    public static void SyncKinematic(CharacterPhysicsRigidbodyState physicsRigidbodyState)
    {
        if (physicsRigidbodyState.physicsObject == null)
        {
            return;
        }

        // The body is kinematic if either flag is set; both must be false for it to become dynamic
        // again.
        physicsRigidbodyState.physicsObject.physicsRigidbody.isKinematic = physicsRigidbodyState.isControlledKinematic || physicsRigidbodyState.isStateKinematic;
        if (physicsRigidbodyState.physicsObject.physicsRigidbody.isKinematic)
        {
            // Zeroing the velocity keeps a kinematic body from carrying on with the speed it had
            // when it was dynamic.
            physicsRigidbodyState.physicsObject.physicsRigidbody.velocity = Vector2.zero;
        }
    }

    public static void SetDrag(this CharacterPhysicsRigidbodyState physicsRigidbodyState, float value)
    {
        physicsRigidbodyState.drag = value;
    }

    public static void SetCurrentMaxSpeed(this CharacterPhysicsRigidbodyState physicsRigidbodyState, float value)
    {
        physicsRigidbodyState.maxSpeed = value;
    }

    public static void SetMaxFrictionForce(this CharacterPhysicsRigidbodyState physicsRigidbodyState, float value)
    {
        physicsRigidbodyState.maxFrictionForce = value;
        SyncFriction(physicsRigidbodyState);
    }

    public static void SetIsStateKinematic(this CharacterPhysicsRigidbodyState physicsRigidbodyState, bool value)
    {
        physicsRigidbodyState.isStateKinematic = value;
        SyncKinematic(physicsRigidbodyState);
    }

    /// <summary>
    /// Unlike SetIsStateKinematic this is not an extension method, so it must be called as a static
    /// method.
    /// </summary>
    public static void SetIsControlledKinematic(CharacterPhysicsRigidbodyState physicsRigidbodyState, bool value)
    {
        physicsRigidbodyState.isControlledKinematic = value;
        SyncKinematic(physicsRigidbodyState);
    }

    public static void AddForce(this CharacterPhysicsRigidbodyState physicsRigidbodyState, Vector2 force)
    {
        // Forces are dropped while either kinematic flag is set, and wasForceAdded stays as it
        // was.
        if (physicsRigidbodyState.isControlledKinematic || physicsRigidbodyState.isStateKinematic)
        {
            return;
        }

        physicsRigidbodyState.wasForceAdded = true;
        // Forces add up over the frame, so two calls with (1, 0) and (0, 2) leave forceThisFrame
        // at (1, 2) plus whatever was already there.
        physicsRigidbodyState.forceThisFrame += force;
    }

    public static void ResetPhysicsPosition(CharacterPhysicsRigidbodyState physicsRigidbodyState, Vector2 pos)
    {
        physicsRigidbodyState.currentPosition = pos;
        // The stored position is always updated; the body and its transform are only moved when
        // one is attached.
        if (physicsRigidbodyState.physicsObject)
        {
            physicsRigidbodyState.physicsObject.physicsRigidbody.position = pos;
            physicsRigidbodyState.physicsObject.physicsRigidbody.transform.position = pos;
        }
    }

    public static void ResetPhysicsVelocity(CharacterPhysicsRigidbodyState physicsRigidbodyState, Vector2 v)
    {
        // Setting lastVelocity too means the previous and current velocity match, so no change in
        // velocity shows between the two values.
        physicsRigidbodyState.lastVelocity = v;
        physicsRigidbodyState.currentVelocity = v;
        if (physicsRigidbodyState.physicsObject)
        {
            physicsRigidbodyState.physicsObject.physicsRigidbody.velocity = v;
        }
    }

    public static void SetPhysicsVelocity(this CharacterPhysicsRigidbodyState physicsRigidbodyState, Vector2 value)
    {
        // if not connected to physics, set current velocity
        if (physicsRigidbodyState.physicsObject)
        {
            // With a body attached only the body is written, and currentVelocity keeps its old
            // value until SyncFromRigidbodyToState copies the body's velocity back.
            physicsRigidbodyState.physicsObject.physicsRigidbody.velocity = value;
        }
        else
        {
            physicsRigidbodyState.currentVelocity = value;
        }
    }

    public static void SetPhysicsPosition(this CharacterPhysicsRigidbodyState physicsRigidbodyState, Vector2 value)
    {
        if (physicsRigidbodyState.physicsObject)
        {
            physicsRigidbodyState.physicsObject.physicsRigidbody.position = value;
        }

        physicsRigidbodyState.currentPosition = value;
    }

    public static void ResetPosition(CharacterPhysicsRigidbodyState physicsRigidbodyState, BoundsState boundsState, CharacterInputObjectState inputObjectState, Vector2 pos)
    {
        // The character is teleported and stopped: physics position, zero velocity and transform
        // all move, then bounds and input object are refreshed from the new position.
        ResetPhysicsPosition(physicsRigidbodyState, pos);
        ResetPhysicsVelocity(physicsRigidbodyState, Vector2.zero);
        physicsRigidbodyState.gameObject.transform.position = pos;

        BoundsStateUtils.ResetState(boundsState);
        CharacterInputObjectUtils.UpdatePositionAndRotation(inputObjectState);
    }

    /// <summary>
    /// Shifts the character without stopping it, so velocity is kept. The physics position is taken
    /// from the rigidbody when attached, and from the stored position when not.
    /// </summary>
    public static void MoveByOffset(CharacterPhysicsRigidbodyState physicsRigidbodyState, BoundsState boundsState, CharacterInputObjectState inputObjectState, Vector2 offset)
    {
        // The character's transform is shifted by the offset rather than set, so its own offset
        // from the physics position is kept.
        physicsRigidbodyState.gameObject.transform.position += (Vector3)offset;

        // With no physics object this gives currentPosition = the old position plus
        // offset.
        Vector2 newPos = offset;
        if (physicsRigidbodyState.physicsObject)
        {
            newPos += physicsRigidbodyState.physicsObject.physicsRigidbody.position;
        }
        else
        {
            newPos += physicsRigidbodyState.currentPosition;
        }

        SetPhysicsPosition(physicsRigidbodyState, newPos);
        if (physicsRigidbodyState.physicsObject)
        {
            // The body's transform is shifted by the same offset so it matches the position just
            // written to the body.
            physicsRigidbodyState.physicsObject.physicsRigidbody.transform.position += (Vector3)offset;
        }

        // Bounds and input object are refreshed only after every position above has moved.
        BoundsStateUtils.ResetState(boundsState);
        CharacterInputObjectUtils.UpdatePositionAndRotation(inputObjectState);
    }

    public static void SyncColliderRadius(CharacterPhysicsRigidbodyState physicsState, Radius radius)
    {
        if (physicsState.physicsObject == null)
        {
            return;
        }

        // The randomization value is added, not multiplied: a radius of 0.5 with
        // randomRadiusMultiplier 0.1 gives a trigger radius of 0.6.
        float newValue = radius.value + physicsState.randomRadiusMultiplier;
        // The collider is only written when the value actually changes beyond float tolerance.
        if (!Mathf.Approximately(newValue, physicsState.physicsObject.effectorTriggerPhysicsObj.radius))
        {
            physicsState.physicsObject.effectorTriggerPhysicsObj.radius = newValue;
        }
    }

    public static void SyncUnityLayer(CharacterPhysicsRigidbodyState physicsState)
    {
        if (physicsState.physicsObject == null)
        {
            return;
        }

        physicsState.physicsObject.physicsRigidbody.gameObject.layer = physicsState.unityPhysicsLayer;
    }

    public static void SetRadius(CharacterPhysicsRigidbodyState physicsState, Radius radiusComponent, float value)
    {
        // The check compares the raw value before clamping, so a negative value on a radius
        // already at 0 still passes through and is clamped to 0 again.
        if (Mathf.Approximately(radiusComponent.value, value))
        {
            return;
        }

        radiusComponent.value = Mathf.Max(0.0f, value);
        SyncColliderRadius(physicsState, radiusComponent);
    }

    public static void SetRadiusRandomization(CharacterPhysicsRigidbodyState physicsState, Radius radiusComponent, float randomMultiplier)
    {
        physicsState.randomRadiusMultiplier = randomMultiplier;
        SyncColliderRadius(physicsState, radiusComponent);
    }

    public static void UpdatePhysicsLayer(CharacterPhysicsRigidbodyState physicsState)
    {
        // The layer for the character's physics layer is always kept in
        // unityPhysicsLayerExcludeNocollision, so collisions can be turned back on without looking
        // it up again.
        physicsState.unityPhysicsLayerExcludeNocollision = LayerManagerUtils.GetUnityLayer(FirstInstance<LayerManager>.Object, physicsState.characterPhysicsLayer);
        if (physicsState.collisionEnabled)
        {
            physicsState.unityPhysicsLayer = physicsState.unityPhysicsLayerExcludeNocollision;
        }
        else
        {
            // With collisions off, the body is moved to the shared no-collision layer instead.
            physicsState.unityPhysicsLayer = LayerManagerUtils.GetNocollisionUnityLayer(FirstInstance<LayerManager>.Object);
        }
        SyncUnityLayer(physicsState);
    }

    public static void SetIsPhysicsColliderEnabled(this CharacterPhysicsRigidbodyState physicsState, bool value)
    {
        physicsState.collisionEnabled = value;
        UpdatePhysicsLayer(physicsState);
    }

    public static void SetPhysicsLayer(CharacterPhysicsRigidbodyState physicsState, CharacterPhysicsLayer layer)
    {
        physicsState.characterPhysicsLayer = layer;
        UpdatePhysicsLayer(physicsState);
    }

    public static void GetPhysicsObject(CharacterPhysicsRigidbodyState obj)
    {
        if (obj.physicsObject)
        {
            // Taking a second body for a character that already has one is treated as an error.
            throw new UnityException($"Can't get physics object for character {obj} because it already exists");
        }

        // The body is taken from the pool at the stored position, so it appears where the
        // character was while it had no body.
        obj.physicsObject = FirstInstance<CharacterManager>.Object.physicsObjectPool.Get<CharacterPhysicsObject>(obj.currentPosition);
        obj.physicsObject.owner = obj.gameObject;

        // Input and sprite movement are routed between the pooled body and the character so each
        // finds the other.
        obj.physicsObject.GetComponent<InputRedirect>().target = obj.physicsObject.owner;
        obj.GetComponent<SpriteAnimationMovement>().target = obj.physicsObject.physicsRigidbody;

        Radius radiusComponent = obj.GetComponent<Radius>();

        // sync all
        SyncUnityLayer(obj);
        SyncFriction(obj);
        SyncColliderRadius(obj, radiusComponent);
        SyncKinematic(obj);

        obj.physicsObject.physicsRigidbody.constraints = RigidbodyConstraints2D.FreezeRotation; // freeze rotation
        // Position and velocity come from the stored state after the syncs, so a body that was
        // kinematic in the pool is started again with the character's last motion.
        obj.physicsObject.physicsRigidbody.position = obj.currentPosition;
        obj.physicsObject.physicsRigidbody.velocity = obj.currentVelocity;
        obj.physicsObject.physicsRigidbody.WakeUp();
        // The transform is placed at the body's position so the body's object does not show at the
        // pool position until the next physics step.
        obj.physicsObject.physicsRigidbody.transform.position = obj.physicsObject.physicsRigidbody.position;
    }

    public static void ReleasePhysicsObject(CharacterPhysicsRigidbodyState character)
    {
        if (!character.physicsObject)
        {
            Debug.LogWarning($"Can't release physics object for character {character} because it doesn't exit");
            return;
        }

        // sync physics back to state
        SyncFromRigidbodyToState(character, character.physicsObject.physicsRigidbody);

        // The pool is only used when a CharacterManager can still be found; without one the body
        // is just detached.
        if (FirstInstance<CharacterManager>.Object)
        {
            FirstInstance<CharacterManager>.Object.physicsObjectPool.Return<CharacterPhysicsObject>(character.physicsObject);
        }

        character.physicsObject.owner = null;
        character.physicsObject = null;
    }
}
