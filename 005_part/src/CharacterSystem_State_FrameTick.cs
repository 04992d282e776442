/*
 * Runs only on frames where FrameTickManager reports a tick. For each CharacterStateManager it
 * updates walk-run movement mode and friction, or drives the idle state. Once the idle animation
 * queue is empty, it finishes completed intents and picks the next state in priority order:
 * stepping first, then punch, lie or sit intents, then pointing, then talking. It also accumulates
 * idleTime while isIdle holds.
 */
using UnityEngine;

public class CharacterSystem_State_FrameTick : UpdateSystem
{
    public override void OnUpdate()
    {
        var tickManager = FirstInstance<FrameTickManager>.Object;
        // A missing manager or a frame without a tick skips every character.
        if (tickManager == null || !tickManager.isTick)
            return;

        ForEach<CharacterStateManager>(obj =>
        {
            var c = obj.character;
            switch (c.animationFsm.currentState)
            {
                case CharacterStateWalkRun _:
                {
                    c.movementSettingsManager.currentMovementSettings.UpdateMovementMode(c.animationPlayerMovement);
                    var friction = c.movementSettingsManager.currentMovementSettings.GetFriction();
                    c.physicsRigidbodyState.SetMaxFrictionForce(friction);
                    break;
                }
                case CharacterStateIdle _:
                    c.animationPlayerMovement.movementMode = c.movementSettingsManager.currentMovementSettings.followMode == CharacterFollowMode.SyncWithPhysics ? SpriteAnimationMovementMode.TransformMain : SpriteAnimationMovementMode.TransformAll;
                    // Intents and state changes wait until no animation is queued, so queued
                    // transitions play out first.
                    c.stateManager.isIdle = c.animationPlayer.animQueue.Count == 0;
                    if (c.stateManager.isIdle)
                    {
                        // Update Intents
                        var currentIntent = c.intentReceiver.currentIntent;
                        if (currentIntent != null)
                        {
                            c.UpdatePhysicsTargetState();
                            if (currentIntent is CharacterIntent<MoveTargetAction> moveTargetAction)
                            {
                                // A move intent without keepFollowing finishes only when both the
                                // physical and the visual target report Reached.
                                if (!moveTargetAction.action.keepFollowing
                                    && c.currentTargetState.positionReachState == TargetReachState.Reached
                                    && c.currentVisualTargetState.positionReachState == TargetReachState.Reached)
                                {
                                    c.intentReceiver.FinishCurrentIntent();
                                    // Clearing the local variable keeps the branches below from
                                    // acting on the intent just finished.
                                    currentIntent = null;
                                }
                            }
                            else if (currentIntent is CharacterIntent<IdleAction>)
                            {
                                // An idle intent is finished on the first idle tick that sees it.
                                c.intentReceiver.FinishCurrentIntent();
                                currentIntent = null;
                            }
                        }

                        // The visual target is refreshed after intents may have finished, so
                        // RequireStep runs against the refreshed target state.
                        c.UpdateVisualTargetState();

                        // Stepping takes priority over any intent, and the intent switch ignores
                        // kinds other than punch, lie and sit.
                        if (CharacterTargetUtils.RequireStep(c))
                        {
                            c.animationFsm.SetStateByType<CharacterStateWalkRun>();
                        }
                        else if (currentIntent != null)
                        {
                            switch (currentIntent)
                            {
                                case CharacterIntent<PunchAction> _:
                                    c.animationFsm.SetStateByType<CharacterStatePunching>();
                                    break;
                                case CharacterIntent<LieAction> _:
                                    c.animationFsm.SetStateByType<CharacterStateLie>();
                                    break;
                                case CharacterIntent<SitAction> _:
                                    c.animationFsm.SetStateByType<CharacterStateSitting>();
                                    break;
                            }
                        }
                        else if (c.pointingState.pointAtMode != default)
                        {
                            c.animationFsm.SetStateByType<CharacterStatePointing>();
                        }
                        else if (c.talkingObject.isTalking)
                        {
                            c.animationFsm.SetStateByType<CharacterStateTalking>();
                        }
                    }

                    break;
            }
            // With tickDeltaTime 0.05, three ticks with isIdle true give 0.15, and one tick with
            // it false resets the timer to 0. isIdle can also be set outside this switch, as the
            // pointing state does.
            obj.idleTime = obj.isIdle ? obj.idleTime + FirstInstance<FrameTickManager>.Object.tickDeltaTime : 0;
        });
    }
}
