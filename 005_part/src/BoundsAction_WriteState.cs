/// <summary>
/// Flags each out-of-bounds target by setting isOutOfBoundsForAction on its BoundsStateForAction,
/// which every action object must carry. ResetSys clears the flag each update and OutOfBoundsTime
/// reads it. It uses its own scratch lists rather than those in BoundsActionTargetUtils.
/// </summary>
public class BoundsAction_WriteState : AutoSystemData<BoundsAction_WriteState>
{
    public class Sys : SimpleSystem<BoundsAction_WriteState>
    {
        private static System.Collections.Generic.List<UnityEngine.GameObject> objects = new System.Collections.Generic.List<UnityEngine.GameObject>();
        private static System.Collections.Generic.List<BoundsState> actionObjects = new System.Collections.Generic.List<BoundsState>();
        
        protected override void OnUpdateInstance(BoundsAction_WriteState obj)
        {
            BoundsActionTargetUtils.GetTargets(obj, objects);
            BoundsActionTargetUtils.GetActionObjects(obj, objects, actionObjects);

            for (int i = 0; i < actionObjects.Count; i++)
            {
                var state = actionObjects[i];
                var boundsStateForAction = state.GetComponent<BoundsStateForAction>();
                boundsStateForAction.isOutOfBoundsForAction = true;
            }
        }
    }
}
