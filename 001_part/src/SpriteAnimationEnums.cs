using JetBrains.Annotations;

/// <summary>
///     Animation playing direction.
/// </summary>
public enum AnimationPlayDirection
{
    /// <summary>
    ///     Play forward
    /// </summary>
    Forward = 1,

    /// <summary>
    ///     Play backwards
    /// </summary>
    Backward = -1
}

/// <summary>
/// The values are stored by their numbers, so new ones go at the end to keep existing ones
/// unchanged.
/// </summary>
[UsedImplicitly]
public enum SpriteAnimationMovementMode
{
    JumpToTargetOnMove,
    SlideToTarget,
    MoveByOffsets,
    Disabled,
    JumpToTargetOnUpdate,
    MoveByOffsetsWithFreeRotation,

    // The names the game sets for the same modes.
    TransformExtra = MoveByOffsets,
    TransformAll = MoveByOffsets,
    MainExtraMixed = MoveByOffsetsWithFreeRotation,
    ForceVelocity = SlideToTarget,
    SyncWithRigidbody = JumpToTargetOnUpdate,
    TransformMain = JumpToTargetOnUpdate
}
