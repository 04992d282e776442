/*
 * Holds a swim character's physics, effector and input collider objects.
 */
using UnityEngine;

public class SwimCharacterColliderReferences : AutoSystemData<SwimCharacterColliderReferences>
{
    public GameObject physicsCollider;
    public GameObject effectorCollider;
    public GameObject inputCollider;
}
