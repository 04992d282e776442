/*
 * Sets isGrabbed whenever at least one handle is in the grabbable's list.
 */
using UnityEngine;

public class UpdateGrabbableSystem : SimpleSystem<Grabbable> {
    protected override void OnUpdateInstance(Grabbable obj) {
        obj.isGrabbed = obj.grabbingHandles.Count > 0;
    }
}
