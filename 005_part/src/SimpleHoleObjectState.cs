/*
 * Per-object hole state, starting at Outside, which the Precise and Ragdoll systems advance and
 * other hole systems read.
 */
using UnityEngine;

public class SimpleHoleObjectState : AutoSystemData<SimpleHoleObjectState>
{
    public enum State
    {
        ReadyForInside,
        Outside,
        Inside,
        InsideCompletely
    }

    internal State state = State.Outside;
}
