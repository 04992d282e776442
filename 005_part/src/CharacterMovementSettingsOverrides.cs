using Playables;
using UnityEngine;

/// <summary>
/// Overrides properties in <see cref="CharacterMovementSettings"/>.
/// </summary>
public class MovementOverride_Steps : AutoSystemData<MovementOverride_Steps>
{
    /// <summary>
    /// Replaces the steps collection as a whole, and unlike the empty-steps case there is no
    /// fallback to the defaults if it is null.
    /// </summary>
    public StepSequenceCollection steps;
}

/// <summary>
/// Overrides properties in <see cref="CharacterMovementSettings"/>.
/// </summary>
public class MovementOverride_MovementMode : AutoSystemData<MovementOverride_MovementMode>
{
    public CharacterFollowMode followMode = CharacterFollowMode.SlideOffsets;
}

/// <summary>
/// Overrides properties in <see cref="CharacterMovementSettings"/>.
/// </summary>
public class MovementOverride_MaxTargetDistance : AutoSystemData<MovementOverride_MaxTargetDistance>
{
    /// <summary>
    /// Infinity means no limit.
    /// </summary>
    public float maxDistance = Mathf.Infinity;
}

/// <summary>
/// Overrides properties in <see cref="CharacterMovementSettings"/>.
/// </summary>
public class MovementOverride_Friction : AutoSystemData<MovementOverride_Friction>
{
    public bool useFriction = true;
}

/// <summary>
/// Overrides properties in <see cref="CharacterMovementSettings"/>.
/// </summary>
public class MovementOverride_MaxSpeedMultiplier : AutoSystemData<MovementOverride_MaxSpeedMultiplier>
{
    /// <summary>
    /// Scales the character's maximum speed; 1 leaves it unchanged.
    /// </summary>
    public float maxSpeedMultiplier = 1f;
}

/// <summary>
/// Overrides properties in <see cref="CharacterMovementSettings"/>.
/// </summary>
public class MovementOverride_UseTargetPosition : AutoSystemData<MovementOverride_UseTargetPosition>
{
    public bool useTargetPosition = true;
}

/// <summary>
/// Overrides properties in <see cref="CharacterMovementSettings"/>.
/// </summary>
public class MovementOverride_UseTargetSpeed : AutoSystemData<MovementOverride_UseTargetSpeed>
{
    public bool useTargetSpeed = true;
}

/// <summary>
/// Overrides properties in <see cref="CharacterMovementSettings"/>.
/// </summary>
public class MovementOverride_LookDirExtrapolation : AutoSystemData<MovementOverride_LookDirExtrapolation>
{
    public float extrapolationTime = 0.2f;
}

/// <summary>
/// Overrides properties in <see cref="CharacterMovementSettings"/>.
/// </summary>
public class MovementOverride_TargetLerp : AutoSystemData<MovementOverride_TargetLerp>
{
    /// <summary>
    /// This default of 0.1 differs from the 0 that CharacterMovementSettings uses when no override
    /// is present.
    /// </summary>
    public float targetLerp = 0.1f;
}

/// <summary>
/// Overrides properties in <see cref="CharacterMovementSettings"/>.
/// </summary>
public class MovementOverride_ExtrapolationTime : AutoSystemData<MovementOverride_ExtrapolationTime>
{
    public float extrapolationTime = 0.2f;
}

/// <summary>
/// Overrides properties in <see cref="CharacterMovementSettings"/>.
/// </summary>
public class MovementOverride_AllowSlide : AutoSystemData<MovementOverride_AllowSlide>
{
    public bool allowSlide = true;
}

/// <summary>
/// Overrides properties in <see cref="CharacterMovementSettings"/>.
/// </summary>
public class MovementOverride_StepSide : AutoSystemData<MovementOverride_StepSide>
{
    public bool flipStepSide;
}
