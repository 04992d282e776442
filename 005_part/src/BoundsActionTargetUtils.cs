/// <summary>
/// Shared plumbing for bounds actions. GetTargets resolves the object or children named by the
/// caller's BoundsActionTarget. GetActionObjects keeps those that are currently out of their
/// container and pass the optional filter and ignore. DoBoundsAction chains the two, runs a
/// callback on each remaining object, and records each object the callback returns true for in
/// BoundsActionResults.
/// </summary>
static class BoundsActionTargetUtils
{
    /// <summary>
    /// Scratch buffers reused by DoBoundsAction; each call clears and refills them, so their
    /// contents hold only until the next call.
    /// </summary>
    private static System.Collections.Generic.List<UnityEngine.GameObject> objects = new System.Collections.Generic.List<UnityEngine.GameObject>();
    private static System.Collections.Generic.List<BoundsState> actionObjects = new System.Collections.Generic.List<BoundsState>();
    
    public static void DoBoundsAction<T>(T obj, System.Func<T, BoundsState, bool> action) where T : UnityEngine.Component
    {
        GetTargets(obj, objects);
        GetActionObjects(obj, objects, actionObjects);

        var results = obj.GetComponent<BoundsActionResults>();
        for (int i = 0; i < actionObjects.Count; i++)
        {
            var state = actionObjects[i];
            bool r = action.Invoke(obj, state);
            // Without a BoundsActionResults component the action still runs; only the recording is
            // skipped.
            if (r && results)
            {
                results.results.Add(state.gameObject);
            }
        }
    }
    
    public static void GetActionObjects<T>(T obj, System.Collections.Generic.List<UnityEngine.GameObject> objects, System.Collections.Generic.List<BoundsState> actionObjects) where T : UnityEngine.Component
    {
        var actionFilter = obj.GetComponent<BoundsActionFilter>();
        var actionIgnore = obj.GetComponent<BoundsActionIgnore>();
        var ignore = actionIgnore ? actionIgnore.targetObject.GetObjectOrReference() : null;
            
        actionObjects.Clear();
        for (int i = 0; i < objects.Count; i++)
        {
            // Every target must carry a BoundsState. Out here means outside the container on some
            // side, as of the target's last state update.
            var otherState = objects[i].GetComponent<BoundsState>();
            if (otherState.state.isOut)
            {
                if (actionFilter)
                {
                    // With a filter, at least one enabled flag must match a side the object is out
                    // past. With only outXMax set, an object that is out past xMin alone is
                    // skipped; a filter with no flags set skips every object.
                    if (!((actionFilter.outXMin && otherState.stateXMin.isOut)
                        || (actionFilter.outXMax && otherState.stateXMax.isOut)
                        || (actionFilter.outYMin && otherState.stateYMin.isOut)
                        || (actionFilter.outYMax && otherState.stateYMax.isOut)))
                    {
                        continue;
                    }
                }
                    
                if (ignore && ignore == otherState.gameObject)
                {
                    continue;
                }
                    
                actionObjects.Add(otherState);
            }
        }
    }

    public static void GetTargets<T>(T obj, System.Collections.Generic.List<UnityEngine.GameObject> objects) where T : UnityEngine.Component
    {
        objects.Clear();

        var target = obj.GetComponent<BoundsActionTarget>();
        if (!target)
        {
            return;
        }
            
        var targetObject = target.targetObject.GetObjectOrReference();
        if (!targetObject)
        {
            return;
        }
            
        // Group mode takes direct children only, not deeper descendants.
        if (target.isGroup)
        {
            int childCount = targetObject.transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                var child = targetObject.transform.GetChild(i);
                objects.Add(child.gameObject);
            }
        }
        else
        {
            objects.Add(targetObject);
        }
    }
}
