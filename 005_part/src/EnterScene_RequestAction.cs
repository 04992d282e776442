/*
 * When its system runs, sets the target object's ActionState to Requested.
 */
using Playables.SystemFramework;
using UnityEngine;

public class EnterScene_RequestAction : AutoSystemData<EnterScene_RequestAction>
{
    public class EnterSceneSys : SimpleSystem<EnterScene_RequestAction>
    {
        protected override void OnUpdateInstance(EnterScene_RequestAction obj)
        {
            // The target must carry an ActionState component.
            obj.targetObject.GetComponent<ActionState>().state = ActionState.State.Requested;
        }
    }

    public GameObject targetObject;
}
