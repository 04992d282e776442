/*
 * Maps each grabbing handle to the TargetJoint2D created for it. When the component is disabled,
 * it destroys all those joints and empties the map.
 */
using System.Collections.Generic;
using UnityEngine;

public class PhysicalGrabbable : AutoSystemData<PhysicalGrabbable> {
    internal Dictionary<GameObject, TargetJoint2D> grabObjects = new Dictionary<GameObject, TargetJoint2D>();

    protected override void OnDisable() {
        base.OnDisable();
        foreach (var targetJoint in grabObjects) {
            Destroy(targetJoint.Value);
        }
        grabObjects.Clear();
    }
}
