/*
 * Asks the ObjectFSM that owns stateObj to switch to it; the switch itself happens when
 * EnterStateSys next runs.
 */
using UnityEngine;

public static class ObjectFSMUtils
{
    public static void ChangeToState(GameObject stateObj)
    {
        // stateObj must carry an ObjectFSMState with fsmObject set, and that object must carry an
        // ObjectFSM.
        var fsmObject = stateObj.GetComponent<ObjectFSMState>().fsmObject;
        var fsm = fsmObject.GetComponent<ObjectFSM>();
        fsm.targetState = stateObj;
    }
}
