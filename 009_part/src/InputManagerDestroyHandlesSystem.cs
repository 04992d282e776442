/*
 * Removes every handle flagged willBeDestroyed from the manager's id list and dictionary, then
 * returns its GameObject to the pool instantiator.
 */
using UnityEngine;

public class InputManagerDestroyHandlesSystem : SimpleSystem<InputManager> {
    protected override void OnUpdateInstance(InputManager obj) {
        // Runs backwards because ids are removed from inputHandleIds inside the loop.
        for (int i = obj.inputHandleIds.Count - 1; i >= 0; i--) {
            var handleId = obj.inputHandleIds[i];
            var instance = obj.inputHandles[handleId];
            var instanceState = instance.GetComponent<InputHandleInstanceState>();
            if (instanceState.willBeDestroyed) {
                obj.inputHandleIds.Remove(handleId);
                obj.inputHandles.Remove(handleId);
                obj.instantiator.Destroy(instanceState.gameObject);
            }
        }
    }
}
