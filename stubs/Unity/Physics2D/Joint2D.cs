// Stand-in for the Unity engine, written for this project: 2D joints. A hinge keeps its anchor
// on the connected body's anchor (or on a world point without one), the bodies sharing the
// correction by their inverse masses.
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract partial class Joint2D : Behaviour
    {
        internal static readonly List<Joint2D> all = new List<Joint2D>();

        public Rigidbody2D connectedBody;
        public bool enableCollision;
        public float breakForce = float.PositiveInfinity;

        protected Joint2D()
        {
            all.Add(this);
        }

        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();

        /// <summary>Called at the start of each step, before the bodies move.</summary>
        internal virtual void Prepare() { }

        internal virtual void Solve(float dt) { }
    }

    public abstract class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor;
        public Vector2 connectedAnchor;
        public bool autoConfigureConnectedAnchor = true;
    }

    public class HingeJoint2D : AnchoredJoint2D
    {
        public float referenceAngle;
        public bool useMotor;
        public bool useLimits;

        /// <summary>The connected body's rotation less this body's, less the reference angle, in degrees.</summary>
        public float jointAngle => (connectedBody ? connectedBody.rotation : 0f) - attachedRigidbody.rotation - referenceAngle;

        public float jointSpeed => (connectedBody ? connectedBody.angularVelocity : 0f) - attachedRigidbody.angularVelocity;

        internal override void Solve(float dt)
        {
            var body = attachedRigidbody;
            if (!body) return;
            Vector2 worldAnchor = transform.TransformPoint(anchor);
            Vector2 target = connectedBody ? (Vector2)connectedBody.transform.TransformPoint(connectedAnchor) : connectedAnchor;

            float inverseMassA = body.bodyType == RigidbodyType2D.Dynamic ? 1f / body.mass : 0f;
            float inverseMassB = connectedBody && connectedBody.bodyType == RigidbodyType2D.Dynamic ? 1f / connectedBody.mass : 0f;
            float total = inverseMassA + inverseMassB;
            if (total <= 0f) return;

            var error = target - worldAnchor;
            body.position += error * (inverseMassA / total);
            if (connectedBody) connectedBody.position -= error * (inverseMassB / total);

            // What is left of each body's motion is its turn about the pivot.
            Pin(body, target);
            if (connectedBody && inverseMassB > 0f) Pin(connectedBody, target);
        }

        private static void Pin(Rigidbody2D body, Vector2 pivot)
        {
            var arm = body.worldCenterOfMass - pivot;
            body.velocity = new Vector2(-arm.y, arm.x) * body.angularVelocity * Mathf.Deg2Rad;
        }
    }
}
