/*
 * Keeps a start and end input velocity for a line object. Each update its reset system moves both
 * vectors straight toward zero by at most resetSpeed times the frame time, so they decay to rest.
 */
using Playables.SystemFramework;
using UnityEngine;

public class LineInputState : AutoSystemData<LineInputState>
{
    public Vector2 startInputVelocity = new Vector2();
    public Vector2 endInputVelocity = new Vector2();

    public float resetSpeed = 30;

    public class ResetSys : SimpleSystem<LineInputState>
    {
        protected override void OnUpdateInstance(LineInputState obj)
        {
            obj.startInputVelocity = Vector2.MoveTowards(obj.startInputVelocity, Vector2.zero, Time.deltaTime * obj.resetSpeed);
            obj.endInputVelocity = Vector2.MoveTowards(obj.endInputVelocity, Vector2.zero, Time.deltaTime * obj.resetSpeed);
        }
    }
}
