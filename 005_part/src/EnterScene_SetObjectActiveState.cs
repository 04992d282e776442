/*
 * When its system runs, activates or deactivates the target object according to activeState.
 */
using Playables.SystemFramework;
using UnityEngine;

public class EnterScene_SetObjectActiveState : AutoSystemData<EnterScene_SetObjectActiveState>
{
    public class EnterSceneSys : SimpleSystem<EnterScene_SetObjectActiveState>
    {
        protected override void OnUpdateInstance(EnterScene_SetObjectActiveState obj)
        {
            obj.targetObject.SetActive(obj.activeState);
        }
    }

    public GameObject targetObject;
    public bool       activeState;
}
