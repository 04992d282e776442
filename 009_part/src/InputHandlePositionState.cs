/*
 * Stores a handle's world position, press position and velocity. It also keeps eight-entry
 * histories of positions, frame times and velocities, which the position system uses to compute
 * velocity.
 */
using UnityEngine;

public class InputHandlePositionState : AutoSystemData<InputHandlePositionState>, IPoolReturnHandler {
    private Vector3 _position;

    public Vector3 position {
        get => _position;
        internal set => _position = value;
    }

    private Vector3 _pointerDownPos;

    public Vector3 pointerDownPos {
        get => _pointerDownPos;
        internal set => _pointerDownPos = value;
    }

    private Vector3 _velocity;

    public Vector3 velocity {
        get => _velocity;
        internal set => _velocity = value;
    }

    /// <summary>
    /// True after creation or pooling. It tells the position system to restart the histories from
    /// the current point.
    /// </summary>
    internal bool requirePositionReset = true;

    internal ValueHistory<Vector2> positionHistory   = new ValueHistory<Vector2>(8);
    internal ValueHistory<Vector2> velocityHistory  = new ValueHistory<Vector2>(8);
    internal ValueHistory<float>   positionDtHistory = new ValueHistory<float>(8);

    /// <summary>
    /// Only sets the flag. The histories are cleared on the next position update.
    /// </summary>
    public void ResetForPooling() {
        requirePositionReset = true;
    }
}
