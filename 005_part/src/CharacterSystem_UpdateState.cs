/*
 * Polls each character every update for states that end on outside conditions. A sky fall switches
 * to lying once its falling object finishes, and lying rechecks intents after its minimum time.
 * Pointing refreshes its targets and side, and talking returns to idle when talk stops, a step is
 * needed or pointing starts. Input feedback is hidden while talking.
 */
using UnityEngine;

public class CharacterSystem_UpdateState : SimpleSystem<CharacterStateManager>
{
    protected override void OnUpdateInstance(CharacterStateManager obj)
    {
        var c = obj.character;
        switch (obj.character.animationFsm.currentState)
        {
            case CharacterStateFallFromSky fallFromSky:
            {
                var fallingCharacter = fallFromSky.fallingCharacterObj.GetComponent<FallingCharacter>();
                if (fallingCharacter.currentState == FallingCharacter.State.Finished)
                {
                    var fallAnimations = fallFromSky.fallingCharacterObj.GetComponent<FallingAnimations>();
                    c.animationPlayerRendering.preferMirrored = false;
                    // The lie pose takes the unmirrored angle of the falling animation that
                    // played.
                    c.animationPlayerDirection.lookDirectionAngle = fallAnimations.angles[fallingCharacter.animationId];
                    fallFromSky.fallingCharacterObj.Destroy();
                    // Nulling before the switch lets CharacterStateFallFromSky.OnExitState skip
                    // destroying the object a second time, and ChangeStateNow enters the lie state
                    // in this same update.
                    fallFromSky.fallingCharacterObj = null;
                    c.animationFsm.SetStateByType<CharacterStateLie>();
                    ComponentFSM.ChangeStateNow(c.animationFsm);
                }

                break;
            }
            case CharacterStateLie lieState:
            {
                // For example, with minLieTime 2 and the state entered at time 10, intents are
                // checked from just after 12 onward.
                if (Time.time - c.animationFsm.enterTime > lieState.minLieTime && !lieState.isFinishing)
                {
                    CharacterStateLieUtils.CheckLieIntent(c);
                }
                break;
            }
            case CharacterStatePointing pointingState:
            {
                c.UpdatePhysicsTargetState();
                c.UpdateVisualTargetState();
                pointingState.SetTargetSideIfNeeded();
                // Pointing counts as idle only while no transition is active.
                c.stateManager.isIdle = !pointingState.transitionIsActive;
                break;
            }
            case CharacterStateTalking _:
            {
                c.UpdatePhysicsTargetState();
                c.UpdateVisualTargetState();
                if (!c.talkingObject.isTalking || CharacterTargetUtils.RequireStep(c) || c.pointingState.IsPointing())
                {
                    c.animationFsm.nextState = c.animationFsm.GetState<CharacterStateIdle>();
                }
                break;
            }
        }

        obj.character.inputFeedback.showFeedback = !obj.character.talkingObject.isTalking;
    }
}
