/*
 * Makes idle characters lie down on their own. On each update it walks the direct children of the
 * assigned group, and every child whose Character is idle, is not already lying, has no pending
 * intent and has been idle for more than 0.5 gets its look angle reset to 0 and is sent a lie
 * intent.
 */
using UnityEngine;

public class AutoLieDownUpdatableSceneScript : UpdatableSceneScript
{
    public GameObject groupTargetForAutoLieDown;
    
    public override void OnUpdate()
    {
        base.OnUpdate();

        var t = groupTargetForAutoLieDown.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            var target      = t.GetChild(i);
            var character   = target.GetComponent<Character>();

            if (character && 
                !(character.animationFsm.currentState is CharacterStateLie) &&
                 character.stateManager.isIdle &&
                 character.intentReceiver.currentIntent == null && 
                 character.stateManager.idleTime > 0.5f)
            {
                // The look angle is reset before the intent is issued, so the lie starts facing
                // angle 0.
                character.animationPlayerDirection.lookDirectionAngle = 0.0f;
                character.intentReceiver.Do(new CharacterIntent<LieAction>());
            }
        }
    }
}
