/// <summary>
/// Computes the in/out flags of a BoundsState against its container rectangle. UpdateState shifts
/// the current flags into lastIsOut and computes new ones. ResetState runs that twice so no edge
/// remains, and DisableState zeroes everything.
/// </summary>
public static class BoundsStateUtils
{
    public static void ResetState(BoundsState obj)
    {
        if (obj.enabled)
        {
            // Two passes make lastIsOut equal isOut. An object starting outside has hasLeft true
            // after the first call and false after the second.
            UpdateState(obj);
            UpdateState(obj);
        }
        else
        {
            DisableState(obj);
        }
    }
    
    public static void UpdateState(BoundsState obj)
    {
        obj.stateXMin.lastIsOut = obj.stateXMin.isOut;
        obj.stateXMax.lastIsOut = obj.stateXMax.isOut;
        obj.stateYMin.lastIsOut = obj.stateYMin.isOut;
        obj.stateYMax.lastIsOut = obj.stateYMax.isOut;
        obj.stateX.lastIsOut = obj.stateX.isOut;
        obj.stateY.lastIsOut = obj.stateY.isOut;
        obj.state.lastIsOut = obj.state.isOut;
        
        // With no container, every side counts as inside.
        if (obj.containerBounds == null)
        {
            obj.stateXMin.isOut = false;
            obj.stateXMax.isOut = false;
            obj.stateYMin.isOut = false;
            obj.stateYMax.isOut = false;
        }
        else
        {
            UnityEngine.Vector2 min, max;
            
            var worldBounds = obj.cachedWorldBounds;
            if (worldBounds)
            {
                var r = worldBounds.rect;
                min = r.min;
                max = r.max;
            }
            else
            {
                // Without a WorldRectangle, the object is treated as a point at its position.
                max = min = obj.transform.position;
            }
            
            // A side is out only once the whole rectangle has passed it. With container xMin at 0,
            // a rectangle spanning -3..-1 is out, while one spanning -3..1 is not.
            obj.stateXMin.isOut = max.x < obj.containerBounds.rect.xMin;
            obj.stateXMax.isOut = min.x > obj.containerBounds.rect.xMax;
            obj.stateYMin.isOut = max.y < obj.containerBounds.rect.yMin;
            obj.stateYMax.isOut = min.y > obj.containerBounds.rect.yMax;
        }
        
        obj.stateX.isOut = obj.stateXMin.isOut || obj.stateXMax.isOut;
        obj.stateY.isOut = obj.stateYMin.isOut || obj.stateYMax.isOut;
        obj.state.isOut = obj.stateX.isOut || obj.stateY.isOut;
    }

    public static void DisableState(BoundsState boundsState)
    {
        var inOutState = new BoundsState.InOutState();
        boundsState.state = inOutState;
        boundsState.stateX = inOutState;
        boundsState.stateY = inOutState;
        boundsState.stateXMin = inOutState;
        boundsState.stateXMax = inOutState;
        boundsState.stateYMin = inOutState;
        boundsState.stateYMax = inOutState;
    }
}
