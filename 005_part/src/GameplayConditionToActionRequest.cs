/*
 * Turns a true condition into a request to start the target action. The action is only moved from
 * Idle to Requested, so an action that is already requested or running is left alone.
 */
using UnityEngine;

public class GameplayConditionToActionRequest : AutoSystemData<GameplayConditionToActionRequest>
{
    public GameObject sourceObject;
    public GameObject targetActionObject;
    public int maxFinishCount = -1;

    public class Sys : SimpleSystem<GameplayConditionToActionRequest>
    {
        protected override void OnUpdateInstance(GameplayConditionToActionRequest obj)
        {
            BoolValue sourceBoolValue = obj.sourceObject.GetComponent<BoolValue>();
            ActionState targetActionState = obj.targetActionObject.GetComponent<ActionState>();

            if (sourceBoolValue.isTrue)
            {
                // A maxFinishCount of -1 means no limit. Otherwise, with a limit of 2, requests
                // are made while finishCount is 0 or 1 and stop once it reaches 2.
                if (obj.maxFinishCount == -1 || targetActionState.finishCount < obj.maxFinishCount)
                {
                    if (targetActionState.state == ActionState.State.Idle)
                    {
                        targetActionState.state = ActionState.State.Requested;
                    }
                }
            }
        }
    }
}
