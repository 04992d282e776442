/// <summary>
/// Applies override components to <see cref="CharacterMovementSettings"/>.
/// </summary>
internal static class CharacterMovementSettingsUtils
{
    /// <summary>
    /// Copies the value of each override component found on the same GameObject into the settings.
    /// A missing override leaves the field as it is, so the defaults or values from an earlier call
    /// remain. Each check uses Unity's bool conversion of a component, which is false when the
    /// component is missing or destroyed. maxSpeedStateOffset has no override here, so it keeps its
    /// default.
    /// </summary>
    public static void UpdateSettings(CharacterMovementSettings obj)
    {
        // The override's collection is assigned as it is, even if null or empty, because the
        // fallback to the manager defaults ran before this call.
        var stepsOverride = obj.GetComponent<MovementOverride_Steps>();
        if (stepsOverride)
            obj.steps = stepsOverride.steps;
        
        var movementModeOverride = obj.GetComponent<MovementOverride_MovementMode>();
        if (movementModeOverride)
            obj.followMode = movementModeOverride.followMode;
        
        var maxTargetDistanceOverride = obj.GetComponent<MovementOverride_MaxTargetDistance>();
        if (maxTargetDistanceOverride)
            obj.maxTargetDistance = maxTargetDistanceOverride.maxDistance;
        
        var frictionOverride = obj.GetComponent<MovementOverride_Friction>();
        if (frictionOverride)
            obj.useFriction = frictionOverride.useFriction;
        
        var maxSpeedMultiplierOverride = obj.GetComponent<MovementOverride_MaxSpeedMultiplier>();
        if (maxSpeedMultiplierOverride)
            obj.maxSpeedMultiplier = maxSpeedMultiplierOverride.maxSpeedMultiplier;
        
        // A fresh TargetLerp override holds 0.1, while the settings default is 0, so just adding
        // the component changes the lerp.
        var targetLerpOverride = obj.GetComponent<MovementOverride_TargetLerp>();
        if (targetLerpOverride)
            obj.targetLerp = targetLerpOverride.targetLerp;
        
        var extrapolationTimeOverride = obj.GetComponent<MovementOverride_ExtrapolationTime>();
        if (extrapolationTimeOverride)
            obj.extrapolationTime = extrapolationTimeOverride.extrapolationTime;
        
        // This override's field is named extrapolationTime, but it feeds lookDirExtrapolationTime,
        // not the settings' own extrapolationTime.
        var lookDirExtrapolationOverride = obj.GetComponent<MovementOverride_LookDirExtrapolation>();
        if (lookDirExtrapolationOverride)
            obj.lookDirExtrapolationTime = lookDirExtrapolationOverride.extrapolationTime;
        
        var useTargetSpeedOverride = obj.GetComponent<MovementOverride_UseTargetSpeed>();
        if (useTargetSpeedOverride)
            obj.useTargetSpeed = useTargetSpeedOverride.useTargetSpeed;
        
        var useTargetPositionOverride = obj.GetComponent<MovementOverride_UseTargetPosition>();
        if (useTargetPositionOverride)
            obj.useTargetPosition = useTargetPositionOverride.useTargetPosition;
        
        var allowSlideOverride = obj.GetComponent<MovementOverride_AllowSlide>();
        if (allowSlideOverride)
            obj.allowSlide = allowSlideOverride.allowSlide;
        
        var stepSideOverride = obj.GetComponent<MovementOverride_StepSide>();
        if (stepSideOverride)
            obj.flipStepSide = stepSideOverride.flipStepSide;
    }
}
