/*
 * Adds the handle's current position to its position history, one entry per run.
 */
using UnityEngine;

public class InputHandlePrePositionSystem : SimpleSystem<InputHandlePositionState> {
    protected override void OnUpdateInstance(InputHandlePositionState obj) {
        obj.positionHistory.Add(obj.position);
    }
}
