/*
 * Holds one character's movement parameters, which start at built-in defaults and are then
 * replaced by any override components on the same object. Two nested systems keep them current.
 * The reactive system runs on enable: it fills in the manager's default steps when this object has
 * none, then applies the overrides. The update system applies the overrides again on every update,
 * so edits to override components take effect while running.
 */
using Playables;
using UnityEngine;

/// <summary>
/// Defines movement behaviour for a character.
/// Movement settings are used by <see cref="CharacterMovement"/>,
/// which is the generic movement implementation. 
/// </summary>
public class CharacterMovementSettings : AutoSystemData<CharacterMovementSettings>
{
    /// <summary>
    /// These defaults hold only until a matching override component is found; an override writes
    /// its value each time it is applied, and removing the component later does not restore the
    /// default.
    /// </summary>
    private bool m_useTargetPosition = true;
    private bool m_flipStepSide = false;
    private bool m_useTargetSpeed = true;
    private float m_lookDirExtrapolationTime = 0.2f;
    private float m_targetLerp = 0f;
    private float m_extrapolationTime = 0.2f;
    private int m_maxSpeedStateOffset = 1;
    private CharacterFollowMode m_followMode = CharacterFollowMode.SlideOffsets;
    private bool m_useFriction = true;
    /// <summary>
    /// Starts as an empty collection, so on enable it is replaced with the manager's default steps
    /// unless an override supplies steps.
    /// </summary>
    private StepSequenceCollection m_steps = new StepSequenceCollection();
    private float m_maxSpeedMultiplier = 1f;
    private float m_maxTargetDistance = Mathf.Infinity;
    private bool m_allowSlide = true;

    public bool useTargetPosition
    {
        get => m_useTargetPosition;
        set => m_useTargetPosition = value;
    }

    public bool flipStepSide
    {
        get => m_flipStepSide;
        set => m_flipStepSide = value;
    }
    
    public bool useTargetSpeed
    {
        get => m_useTargetSpeed;
        set => m_useTargetSpeed = value;
    }
    
    public float lookDirExtrapolationTime
    {
        get => m_lookDirExtrapolationTime;
        set => m_lookDirExtrapolationTime = value;
    }
    
    public float targetLerp
    {
        get => m_targetLerp;
        set => m_targetLerp = value;
    }
    
    public float extrapolationTime
    {
        get => m_extrapolationTime;
        set => m_extrapolationTime = value;
    }
    
    public int maxSpeedStateOffset
    {
        get => m_maxSpeedStateOffset;
        set => m_maxSpeedStateOffset = value;
    }
    
    public CharacterFollowMode followMode
    {
        get => m_followMode;
        set => m_followMode = value;
    }
    
    public bool useFriction
    {
        get => m_useFriction;
        set => m_useFriction = value;
    }

    public StepSequenceCollection steps
    {
        get => m_steps;
        set => m_steps = value;
    }

    public float maxSpeedMultiplier
    {
        get => m_maxSpeedMultiplier;
        set => m_maxSpeedMultiplier = value;
    }

    public float maxTargetDistance
    {
        get => m_maxTargetDistance;
        set => m_maxTargetDistance = value;
    }

    public bool allowSlide
    {
        get => m_allowSlide;
        set => m_allowSlide = value;
    }

    #region System

    public class Sys : SimpleSystem<CharacterMovementSettings>
    {
        protected override void OnUpdateInstance(CharacterMovementSettings obj)
        {
            // Applying overrides every update lets changes to override components show up without
            // disabling and re-enabling the object.
            CharacterMovementSettingsUtils.UpdateSettings(obj);
        }
    }

    public class ReactiveSys : ReactiveEnableSystem<CharacterMovementSettings>
    {
        /// <summary>
        /// The default steps are filled in before the overrides run, so a steps override still wins
        /// over the manager defaults. This step needs CharacterManager.Object to exist when the
        /// settings are enabled.
        /// </summary>
        protected override void OnEnable(CharacterMovementSettings obj)
        {
            // if steps are empty, copy default values
            if (obj.steps == null || obj.steps.stepSequences.Count == 0)
                obj.steps = CharacterManager.Object.defaultMovementSettings.steps;
            
            // update settings overrides
            CharacterMovementSettingsUtils.UpdateSettings(obj);
        }
    }

    #endregion
}
