/*
 * Drives a 2D hinge toward targetAngle with spring torque each physics step. FixedUpdate passes
 * the joint's angle, the relative angular velocity and the inverse summed inertia to SpringUtils,
 * then applies the result at the anchor, split across both bodies when one is connected.
 * FindComponents caches components once; the editor gizmo calls it too.
 */
using UnityEngine;

public class HingeSpring : MonoBehaviour
{
    HingeJoint2D joint;
    Rigidbody2D rb;

    public SpringSettings springSettings = new SpringSettings()
    {
        dampingRatio = 1f,
        spring = 100f
    };

    public float targetAngle;

    public float currAngle => joint.referenceAngle + joint.jointAngle;

    void Awake()
    {
        FindComponents();
    }

    /// <summary>
    /// Once set, lookups never rerun, so missing components stay null.
    /// </summary>
    bool init = false;
    void FindComponents()
    {
        if (init) return;
        joint = GetComponent<HingeJoint2D>();
        rb = GetComponent<Rigidbody2D>();
        init = true;
    }

    private void OnDrawGizmosSelected()
    {
        FindComponents();
        if (!joint) return;

        Vector3 pivot = transform.TransformPoint(joint.anchor);

        float length = .3f;

        Vector3 localUp = new Vector3(Mathf.Cos((transform.rotation.eulerAngles.z + 90) * Mathf.Deg2Rad), Mathf.Sin((transform.rotation.eulerAngles.z + 90) * Mathf.Deg2Rad), 0);
        Gizmos.color = Color.red;
        Gizmos.DrawRay(pivot, localUp * length);

        // The red ray is the body's up direction; the cyan ray turns it further by currAngle.
        Vector3 angleDir = new Vector3(Mathf.Cos((joint.jointAngle + joint.referenceAngle + transform.rotation.eulerAngles.z + 90) * Mathf.Deg2Rad), Mathf.Sin((joint.jointAngle + joint.referenceAngle + transform.rotation.eulerAngles.z + 90) * Mathf.Deg2Rad), 0);
        Gizmos.color = Color.cyan;
        Gizmos.DrawRay(pivot, angleDir * length);
    }

    void FixedUpdate()
    {
        if (!joint) return;

        // Connected body's angular velocity minus this body's, used as the velocity term.
        float parentAngularVelocity = -joint.attachedRigidbody.angularVelocity;
        float inertia = rb.inertia;

        if(joint.connectedBody != null)
        {
            parentAngularVelocity += joint.connectedBody.angularVelocity;
            inertia += joint.connectedBody.inertia;
        }

        // Skips the step instead of dividing by zero.
        if (inertia <= 0) return;

        float torque = SpringUtils.GetAcceleration1(springSettings, new BodyState1(currAngle, parentAngularVelocity), targetAngle, 1f / inertia) * Time.deltaTime;


        Vector3 pivot = transform.TransformPoint(joint.anchor);

        if (joint.connectedBody)
        {
            // Equal, opposite halves so the pair is not spun as a whole.
            rb.AddTorqueAtPosition(torque * 0.5f, pivot);

            joint.connectedBody.AddTorqueAtPosition(-torque * 0.5f, pivot);
        }
        else
        {
            rb.AddTorqueAtPosition(torque, pivot);
        }
    }
}
