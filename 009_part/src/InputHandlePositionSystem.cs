/*
 * On each update, moves the handle's transform to its stored position, records the position and
 * the frame time, and derives velocity from the newest step of history.
 */
using UnityEngine;

public class InputHandlePositionSystem : SimpleSystem<InputHandlePositionState> {
    protected override void OnUpdateInstance(InputHandlePositionState obj) {
        var t = obj.transform;
        t.position = obj.position;

        // After a reset the position is added here and again below, so the two newest history
        // entries are equal.
        if (obj.requirePositionReset) {
            obj.positionDtHistory.Clear();
            obj.positionHistory.Clear();
            obj.positionHistory.Add(obj.position);
            obj.requirePositionReset = false;
        }
        
        obj.positionHistory.Add(obj.position);
        obj.positionDtHistory.Add(Time.deltaTime);

        obj.velocity = InputHandlePositionUtils.GetVelocityFromPositionHistory(obj, 1);

        obj.velocityHistory.Add(obj.velocity);
    }
}

public static class InputHandlePositionUtils {
    public static Vector2 GetVelocityFromPositionHistory(InputHandlePositionState inputHandle, int frameCount) {
        // Divides the position change across frameCount entries by the summed frame times of those
        // entries.
        var dist = inputHandle.positionHistory.GetOffset(frameCount);
        var totalTime   = inputHandle.positionDtHistory.GetCumulative(frameCount);
        // The negated test returns zero for a NaN time sum as well as for zero or negative ones.
        if (!(totalTime > 0)) {
            return Vector2.zero;
        }
        return dist / totalTime;
    }

    /// <summary>
    /// Keeps the direction of the averaged velocity but takes the largest recent velocity
    /// magnitude. A zero velocity normalizes to zero.
    /// </summary>
    public static Vector2 GetSmoothVelocityWithMaxMagnitude(InputHandlePositionState inputHandle, int frameCount) {
        var velocity = GetVelocityFromPositionHistory(inputHandle, frameCount);
        var maxMag = inputHandle.velocityHistory.GetMaxMagnitude(frameCount);
        
        return velocity.normalized * maxMag;
    }
}
