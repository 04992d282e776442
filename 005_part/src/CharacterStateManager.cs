/*
 * Per-character component that holds the idle flags and timer and reacts to two event streams.
 * Animation events play step sounds, switch the hole mask material while jumping into a hole, and
 * fire punch callbacks on impact. Intent changes refresh target settings and both target states,
 * then redirect a lying or sitting character. Pool init clears the flags before the object is
 * enabled.
 */
using UnityEngine;

public class CharacterStateManager : AutoSystemData<CharacterStateManager>, IPoolInitHandler
{
    /// <summary>
    /// Event ids are resolved from their names once per type, so the handler only compares ints.
    /// </summary>
    static readonly int runStepEvent = AnimationEventManager.NameToGlobalEventId("runstep");
    static readonly int smallStepEvent = AnimationEventManager.NameToGlobalEventId("smallstep");
    static readonly int walkStepEvent = AnimationEventManager.NameToGlobalEventId("walkstep");
    static readonly int impactEventId = AnimationEventManager.NameToGlobalEventId("impact");
    static readonly int layerChangeEventId = AnimationEventManager.NameToGlobalEventId("layerChange");

    internal Character character;
    internal bool fallInHoleEnabled;
    internal bool isIdle;
    internal float idleTime;

    void Awake()
    {
        character = GetComponent<Character>();
        // Both handlers are removed again in OnDestroy; the character's animation player and
        // intent receiver must already exist in Awake.
        character.animationPlayer.OnAnimationEvent += AnimationController_OnAnimationEvent_Handler;
        character.intentReceiver.OnCurrentIntentChanged += Character_OnCurrentIntentChanged_Handler;
    }

    void OnDestroy()
    {
        character.animationPlayer.OnAnimationEvent -= AnimationController_OnAnimationEvent_Handler;
        character.intentReceiver.OnCurrentIntentChanged -= Character_OnCurrentIntentChanged_Handler;
    }

    public void InitFromPoolBeforeEnable()
    {
        fallInHoleEnabled = false;
        isIdle = false;
        idleTime = 0;
    }

    void Character_OnCurrentIntentChanged_Handler(IIntent intent)
    {
        // Target settings are refreshed from the new intent before both target states are
        // recomputed, so the checks below see the new target.
        CharacterTargetSettingsUtils.UpdateTargetSettingsFromIntent(character.intentReceiver, character.currentTargetSettings);
        character.UpdatePhysicsTargetState();
        character.UpdateVisualTargetState();

        switch (character.animationFsm.currentState)
        {
            case CharacterStateLie _:
                CharacterStateLieUtils.CheckLieIntent(character);
                break;
            case CharacterStateSitting sittingState when intent != null:
            {
                // A sit intent whose physical and visual reach states are both non-default is
                // finished at once, instead of making the character stand up.
                if (character.intentReceiver.currentIntent is CharacterIntent<SitAction>
                    && character.currentVisualTargetState.positionReachState != default
                    && character.currentTargetState.positionReachState != default)
                {
                    character.intentReceiver.FinishCurrentIntent();
                    break;
                }

                if (intent is CharacterIntent<LieAction>)
                {
                    character.animationFsm.nextState = character.animationFsm.GetState<CharacterStateLie>();
                    break;
                }

                // Stand up, then return to standing
                character.animationPlayer.AddToQueue(FirstInstance<CharacterManager>.Object.resources.sitStandupStandAnims.GetRandomItem(), 0, null);
                // Only the stand animation carries sittingState.OnFinishDelegate, so the sitting
                // state is notified after both queued animations have played.
                character.animationPlayer.AddToQueue(FirstInstance<CharacterManager>.Object.resources.standAnims.GetRandomItem(), 0, sittingState.OnFinishDelegate);
                break;
            }
        }
    }

    void AnimationController_OnAnimationEvent_Handler(int globalEventId)
    {
        // Events are ignored while this component or its object is inactive.
        if (!isActiveAndEnabled)
            return;

        // Step sounds
        if (globalEventId == walkStepEvent)
        {
            // Walk steps play at half volume, run steps at full volume and small steps at 0.2.
            // Each branch returns, so step events never reach the state switch.
            FirstInstance<SaturatedSoundManagerList>.Object.stepPlayer.requests.Add(new SaturatedSoundRequest { volumeMultiplier = 0.5f, owner = gameObject });
            return;
        }
        if (globalEventId == runStepEvent)
        {
            FirstInstance<SaturatedSoundManagerList>.Object.stepPlayer.requests.Add(new SaturatedSoundRequest { volumeMultiplier = 1f, owner = gameObject });
            return;
        }
        if (globalEventId == smallStepEvent)
        {
            FirstInstance<SaturatedSoundManagerList>.Object.stepPlayer.requests.Add(new SaturatedSoundRequest { volumeMultiplier = 0.2f, owner = gameObject });
            return;
        }

        switch (character.animationFsm.currentState)
        {
            // A layer change only switches the material to the masked below-hole mode while the
            // character is in CharacterStateJumpIntoHole.
            case CharacterStateJumpIntoHole _ when globalEventId == layerChangeEventId:
                CharacterMaterialUtils.SetBelowHoleMaterial(character.material, character.animationPlayerRendering, CharacterHoleLayerMode.Masked);
                break;
            case CharacterStatePunching punchingState when globalEventId == impactEventId:
                punchingState.currentAction.onPunch?.Invoke(character, punchingState.currentAction);
                break;
        }
    }
}
