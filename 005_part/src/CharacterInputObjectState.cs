/*
 * Per-character state for the input object: cached sibling components, the collider-enabled and
 * sync flags, and the collider settings. Awake subscribes to the animation player's move event and
 * the talking object's state events, and OnDestroy removes those same handlers. Entering the Input
 * talk state enables the input collider, and leaving it disables it. After each animated move, the
 * input object's position and rotation are updated while this component is active. Pool
 * initialisation resets the fields before enabling, so the enable system starts from defaults.
 */
using UnityEngine;

public class CharacterInputObjectState : AutoSystemData<CharacterInputObjectState>, IPoolInitHandler
{
    public GameObject rotationReferenceObject;

    internal SpriteAnimationPlayer animationPlayer;
    internal TalkingObject talkingObject;
    internal InputState inputState;

    internal bool inputColliderEnabled;
    internal bool syncInputTransform;

    internal CharacterInputObject inputObject;

    internal CharacterInputColliderSettings overrideColliderSettings;
    internal CharacterInputColliderSettings currentColliderSettings;

    /// <summary>
    /// Needs all three components on the same object. A missing one returns null and the
    /// subscription below would throw.
    /// </summary>
    private void Awake()
    {
        animationPlayer = GetComponent<SpriteAnimationPlayer>();
        talkingObject = GetComponent<TalkingObject>();
        inputState = GetComponent<InputState>();

        animationPlayer.AfterObjectMove += animationPlayer_OnAfterObjectMove;
        talkingObject.onEnterState += OnEnterTalkState;
        talkingObject.onExitState += OnExitTalkState;
    }

    private void OnDestroy()
    {
        animationPlayer.AfterObjectMove -= animationPlayer_OnAfterObjectMove;
        talkingObject.onEnterState -= OnEnterTalkState;
        talkingObject.onExitState -= OnExitTalkState;
    }

    /// <summary>
    /// Runs before enable, so CharacterInputObjectManagerReactiveEnableSystem sees these reset
    /// values.
    /// </summary>
    public void InitFromPoolBeforeEnable()
    {
        inputColliderEnabled = true;
        syncInputTransform = false;
        inputObject = null;
        overrideColliderSettings = null;
        // CharacterInputColliderSettings is a class, so this shares the manager's default object
        // rather than copying it.
        currentColliderSettings = FirstInstance<CharacterManager>.Object.defaultInputColliderSettings;
    }

    void OnEnterTalkState(TalkingObject.State state)
    {
        if (state == TalkingObject.State.Input)
        {
            CharacterInputObjectUtils.SetInputColliderEnabled(this, true);
        }
    }

    void OnExitTalkState(TalkingObject.State state)
    {
        if (state == TalkingObject.State.Input)
        {
            CharacterInputObjectUtils.SetInputColliderEnabled(this, false);
        }
    }

    public void animationPlayer_OnAfterObjectMove()
    {
        // The animation event can still fire while this component is disabled, so the update is
        // skipped then.
        if (!isActiveAndEnabled)
            return;

        CharacterInputObjectUtils.UpdatePositionAndRotation(this);
    }
}
