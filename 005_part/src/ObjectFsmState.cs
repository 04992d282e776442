/*
 * Marks a state object and links it to its ObjectFSM; entered and left are flags for a single
 * update, cleared by ResetStateSys.
 */
using UnityEngine;

public class ObjectFSMState : AutoSystemData<ObjectFSMState>
{
    public GameObject fsmObject;
    internal bool entered;
    internal bool left;


    public class ResetStateSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            UpdateSystem.ForEach<ObjectFSMState>(obj =>
            {
                obj.left = false;
                obj.entered = false;
            });
        }
    }
}
