/*
 * Moves a physical grabbable with the handles holding it. On StartGrab it adds a TargetJoint2D
 * anchored at the handle's point on the body, on UpdateGrab it moves the joint target to the
 * handle, and on EndGrab it destroys that joint. Joints are kept in the PhysicalGrabbable, keyed
 * by handle.
 */
using System.Collections.Generic;
using UnityEngine;

public class PhysicsGrabbableSystem : SimpleSystem<PhysicalGrabbable> {
    protected override void OnUpdateInstance(PhysicalGrabbable obj) {
        var grabbingHandles = obj.GetComponent<Grabbable>().grabbingHandles;
        foreach (var grabbingHandle in grabbingHandles) {
            var pos = grabbingHandle.GetComponent<InputHandlePositionState>();
            var grabState = grabbingHandle.GetComponent<InputHandleGrabState>().grabState;
            switch (grabState) {
                case InputGrabState.NotGrabbed: break;
                // Dictionary.Add throws if the same handle starts a grab twice without an EndGrab
                // in between.
                case InputGrabState.StartGrab:
                    var targetJoint = obj.gameObject.AddComponent<TargetJoint2D>();
                    targetJoint.autoConfigureTarget = false;
                    targetJoint.dampingRatio = 0.2f;
                    targetJoint.frequency = 5f;
                    targetJoint.target = pos.position;
                    // The anchor is the handle position in the body's local space, so the body is
                    // held at the point where it was grabbed.
                    targetJoint.anchor = targetJoint.transform.InverseTransformPoint((Vector2)pos.position);
                    obj.grabObjects.Add(grabbingHandle, targetJoint);
                    break;
                case InputGrabState.UpdateGrab:
                    obj.grabObjects[grabbingHandle].target = pos.position;

                    var rb = obj.GetComponent<Rigidbody2D>();
                    // Joints don't drive kinematic bodies, so the body is placed directly at the
                    // handle position minus the anchor in world space. A handle at (5,2) with a
                    // world anchor offset of (1,0) puts the body at (4,2), and the body takes the
                    // handle's velocity.
                    if (rb.isKinematic) {
                        obj.transform.position = (Vector2)pos.position - (Vector2)obj.transform.TransformVector(obj.grabObjects[grabbingHandle].anchor);
                        rb.velocity = pos.velocity;
                    }
                    break;
                case InputGrabState.EndGrab:
                    // Reads the joint before removing its entry, then destroys the component.
                    var releasedJoint = obj.grabObjects[grabbingHandle];
                    obj.grabObjects.Remove(grabbingHandle);
                    Object.Destroy(releasedJoint);
                    break;
                default:
                    // Any grab phase other than the four handled above throws.
                    throw new System.ArgumentOutOfRangeException();
            }
        }
    }
}
