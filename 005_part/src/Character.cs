using UnityEngine;

/// <summary>
/// Root component of a character. It finds the sibling components once in Awake, so it must come
/// before the state components on the object, whose Awake subscribes to them. A pooled character
/// starts from default states at the place the pool put it; the physics body is taken from the
/// physics object pool while the character is enabled and handed back when it is disabled.
/// </summary>
public class Character : AutoSystemData<Character>, IPoolInitHandler
{
    public bool debug;

    internal SpriteAnimationPlayer animationPlayer;
    internal SpriteAnimationMovement animationPlayerMovement;
    internal SpriteAnimationDirection animationPlayerDirection;
    internal SpriteAnimationRendering animationPlayerRendering;
    internal ComponentFSM animationFsm;
    internal CharacterStateManager stateManager;
    internal IntentReceiver intentReceiver;
    internal CharacterPhysicsRigidbodyState physicsRigidbodyState;
    internal CharacterInputObjectState inputObjectState;
    internal TalkingObject talkingObject;
    internal CharacterPointingState pointingState;
    internal CharacterMovementSettingsManager movementSettingsManager;
    internal CharacterTargetSettings currentTargetSettings;
    internal CharacterPhysicsTargetState currentTargetState;
    internal CharacterVisualTargetState currentVisualTargetState;
    internal BoundsState outOfScreen;
    internal GroupItem groupItem;
    internal Radius radiusComponent;
    internal CharacterMaterial material;
    internal InputFeedback inputFeedback;
    internal DestroyState destroyState;
    internal RandomValue randomValue;

    /// <summary>
    /// The group the character is in, or null.
    /// </summary>
    internal CharacterGroup group => groupItem.groupObject ? groupItem.groupObject.GetComponent<CharacterGroup>() : null;

    /// <summary>
    /// Where the character is drawn: its transform position.
    /// </summary>
    public Vector2 visiblePosition
    {
        get => transform.position;
        set => transform.position = new Vector3(value.x, value.y, transform.position.z);
    }

    /// <summary>
    /// Where its physics body is; the stored state position while no body is attached.
    /// </summary>
    public Vector2 physicsPosition => physicsRigidbodyState.physicsObject ? physicsRigidbodyState.physicsObject.physicsRigidbody.position : physicsRigidbodyState.currentPosition;

    void Awake()
    {
        animationPlayer = GetComponent<SpriteAnimationPlayer>();
        animationPlayerMovement = GetComponent<SpriteAnimationMovement>();
        animationPlayerDirection = GetComponent<SpriteAnimationDirection>();
        animationPlayerRendering = GetComponent<SpriteAnimationRendering>();
        animationFsm = GetComponent<ComponentFSM>();
        stateManager = GetComponent<CharacterStateManager>();
        intentReceiver = GetComponent<IntentReceiver>();
        physicsRigidbodyState = GetComponent<CharacterPhysicsRigidbodyState>();
        inputObjectState = GetComponent<CharacterInputObjectState>();
        talkingObject = GetComponent<TalkingObject>();
        pointingState = GetComponent<CharacterPointingState>();
        movementSettingsManager = GetComponent<CharacterMovementSettingsManager>();
        currentTargetSettings = GetComponent<CharacterTargetSettings>();
        currentTargetState = GetComponent<CharacterPhysicsTargetState>();
        currentVisualTargetState = GetComponent<CharacterVisualTargetState>();
        outOfScreen = GetComponent<BoundsState>();
        groupItem = GetComponent<GroupItem>();
        radiusComponent = GetComponent<Radius>();
        material = GetComponent<CharacterMaterial>();
        inputFeedback = GetComponent<InputFeedback>();
        destroyState = GetComponent<DestroyState>();
        randomValue = GetComponent<RandomValue>();
    }

    /// <summary>
    /// Called before the pooled object is enabled again, with its transform already placed: the
    /// states go back to their defaults, the body will be taken at the transform position, and the
    /// manager's movement settings are used until a spawn setting overrides them.
    /// </summary>
    public void InitFromPoolBeforeEnable()
    {
        physicsRigidbodyState.ResetToDefaults();
        currentTargetState.ResetToDefaults();
        currentVisualTargetState.ResetToDefaults();
        currentTargetSettings.ResetToDefaults();
        CharacterPhysicsRigidbodyStateUtils.ResetPhysicsPosition(physicsRigidbodyState, transform.position);
        CharacterPhysicsRigidbodyStateUtils.UpdatePhysicsLayer(physicsRigidbodyState);
        movementSettingsManager.currentMovementSettings = FirstInstance<CharacterManager>.Object.defaultMovementSettings;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        CharacterPhysicsRigidbodyStateUtils.GetPhysicsObject(physicsRigidbodyState);
    }

    /// <summary>
    /// The body goes back to the pool with its position and velocity kept in the state, so a
    /// character enabled again goes on where it was.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        CharacterPhysicsRigidbodyStateUtils.ReleasePhysicsObject(physicsRigidbodyState);
    }
}
