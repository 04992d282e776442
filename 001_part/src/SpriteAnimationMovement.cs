using System;
using UnityEngine;

/// <summary>
/// How a SpriteAnimationPlayer moves its object: by the frames' offsets, toward a target body, or
/// not at all; and the object's measured animation velocity.
/// </summary>
public class SpriteAnimationMovement : MonoBehaviour
{
    /// <summary>
    /// The object moved; the player's own transform when left empty.
    /// </summary>
    public Transform objectToMove;
    public Rigidbody2D target;
    public SpriteAnimationMovementMode movementMode = SpriteAnimationMovementMode.MoveByOffsets;
    public float offsetMultiplier = 1f;
    public float additionalExtrapolation;
    public float maxSlideDeltaAngle = 45f;
    public float maxDistanceToTarget = float.PositiveInfinity;
    public float maxCorrection = 0.1f;
    public float targetLerp;
    public float alwaysDirectlyReachTargetDistSqr = 0.0001f;
    public float debugDuration = 1f;

    [NonSerialized] public Vector2 velocity;
    [NonSerialized] public Vector2 prevPos;
    [NonSerialized] public float prevTime;

    /// <summary>
    /// Distance below which the target is reached directly; stored squared.
    /// </summary>
    public float alwaysDirectlyReachTargetDist
    {
        get => Mathf.Sqrt(alwaysDirectlyReachTargetDistSqr);
        set => alwaysDirectlyReachTargetDistSqr = value * value;
    }
}
