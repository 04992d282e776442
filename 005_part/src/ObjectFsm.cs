/*
 * State machine whose states are GameObjects, with only the current one kept active. Setting
 * targetState asks for a switch: LeaveStateSys flags the old state's ObjectFSMState as left, and
 * EnterStateSys deactivates the old object, activates the new one and flags it as entered. The
 * left flag is set only if LeaveStateSys runs while currentState still differs from targetState,
 * which means before EnterStateSys in the same update.
 */
using UnityEngine;

public class ObjectFSM : AutoSystemData<ObjectFSM>
{
    public GameObject targetState;
    /// <summary>
    /// This starts as null, so the first non-null targetState is entered even though there is no
    /// state to leave.
    /// </summary>
    internal GameObject currentState;


    public class LeaveStateSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            UpdateSystem.ForEach<ObjectFSM>(obj =>
            {
                if (obj.targetState != obj.currentState)
                {
                    if (obj.currentState)
                    {
                        var stateComponent = obj.currentState.GetComponent<ObjectFSMState>();
                        if (stateComponent)
                        {
                            stateComponent.left = true;
                        }
                    }
                }
            });
        }
    }

    public class EnterStateSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            UpdateSystem.ForEach<ObjectFSM>(obj =>
            {
                // Once current matches target, nothing more happens until targetState changes
                // again.
                if (obj.targetState != obj.currentState)
                {
                    if (obj.currentState)
                    {
                        // The old state object is switched off before the new one is switched on.
                        obj.currentState.gameObject.SetActive(false);
                    }
                    // A null target is allowed and simply leaves no state active.
                    obj.currentState = obj.targetState;
                    if (obj.currentState)
                    {
                        obj.currentState.gameObject.SetActive(true);
                        var stateComponent = obj.currentState.GetComponent<ObjectFSMState>();
                        if (stateComponent)
                        {
                            stateComponent.entered = true;
                        }
                    }
                }
            });
        }
    }

}
