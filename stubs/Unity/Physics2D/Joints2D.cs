// Stand-in for the Unity engine, written for this project: the spring, slider and friction joints.
// Like the target joint, each changes its bodies' velocities in the joint pass of
// Physics2D.Simulate and moves them by that change over the step. A spring pulls its anchor to
// distance from the connected anchor (a soft constraint of the given frequency and damping ratio;
// frequency 0 holds it rigidly). A slider keeps its anchor on the line through the connected
// anchor at angle degrees (turned with the connected body); its limits and motor are not modelled.
// Friction takes away the body's speed relative to the connected body (or the world), at most
// maxForce and maxTorque over the step. Rotation is left to the bodies: the joints act at the
// centres of mass.
namespace UnityEngine
{
    public abstract partial class Joint2D
    {
        internal static float InverseMass(Rigidbody2D body) => body && body.bodyType == RigidbodyType2D.Dynamic && body.isActive ? 1f / body.mass : 0f;

        internal Vector2 WorldAnchor(Vector2 anchor) => transform.TransformPoint(anchor);
        internal Vector2 WorldConnectedAnchor(Vector2 connectedAnchor) => connectedBody ? (Vector2)connectedBody.transform.TransformPoint(connectedAnchor) : connectedAnchor;

        /// <summary>Adds the impulse to the body and the opposite to the connected body, each with its move over the step.</summary>
        internal void ApplyImpulse(Vector2 impulse, float dt)
        {
            var body = attachedRigidbody;
            float inverseA = InverseMass(body), inverseB = InverseMass(connectedBody);
            if (inverseA > 0f)
            {
                body.velocity += impulse * inverseA;
                body.position += impulse * (inverseA * dt);
                body.WakeUp();
            }
            if (inverseB > 0f)
            {
                connectedBody.velocity -= impulse * inverseB;
                connectedBody.position -= impulse * (inverseB * dt);
                connectedBody.WakeUp();
            }
        }

        internal Vector2 RelativeVelocity() => (attachedRigidbody ? attachedRigidbody.velocity : Vector2.zero) - (connectedBody ? connectedBody.velocity : Vector2.zero);
    }

    public class SpringJoint2D : AnchoredJoint2D
    {
        public float distance = 1f;
        public bool autoConfigureDistance = true;
        public float frequency = 1f;
        public float dampingRatio;
        private bool configured;

        internal override void Prepare()
        {
            if (!autoConfigureDistance || configured) return;
            configured = true;
            distance = (WorldConnectedAnchor(connectedAnchor) - WorldAnchor(anchor)).magnitude;
        }

        internal override void Solve(float dt)
        {
            float inverseMass = InverseMass(attachedRigidbody) + InverseMass(connectedBody);
            if (inverseMass <= 0f || dt <= 0f) return;
            var d = WorldAnchor(anchor) - WorldConnectedAnchor(connectedAnchor);
            float length = d.magnitude;
            if (length < 1e-6f) return;
            var u = d / length;
            float error = length - distance;
            float gamma = 0f, bias = error / dt;
            if (frequency > 0f)
            {
                float mass = 1f / inverseMass, omega = 2f * Mathf.PI * frequency;
                float k = mass * omega * omega, c = 2f * mass * dampingRatio * omega;
                gamma = dt * (c + dt * k);
                gamma = gamma > 0f ? 1f / gamma : 0f;
                bias = error * dt * k * gamma;
            }
            float impulse = -(Vector2.Dot(u, RelativeVelocity()) + bias) / (inverseMass + gamma);
            ApplyImpulse(u * impulse, dt);
        }
    }

    public class SliderJoint2D : AnchoredJoint2D
    {
        public float angle;

        private Vector2 axis
        {
            get
            {
                float a = (angle + (connectedBody ? connectedBody.rotation : 0f)) * Mathf.Deg2Rad;
                return new Vector2(Mathf.Cos(a), Mathf.Sin(a));
            }
        }

        /// <summary>How far the anchor is along the axis from the connected anchor.</summary>
        public float jointTranslation => Vector2.Dot(WorldAnchor(anchor) - WorldConnectedAnchor(connectedAnchor), axis);

        internal override void Solve(float dt)
        {
            float inverseMass = InverseMass(attachedRigidbody) + InverseMass(connectedBody);
            if (inverseMass <= 0f || dt <= 0f) return;
            var along = axis;
            var normal = new Vector2(-along.y, along.x);
            float error = Vector2.Dot(WorldAnchor(anchor) - WorldConnectedAnchor(connectedAnchor), normal);
            float impulse = -(Vector2.Dot(normal, RelativeVelocity()) + error / dt) / inverseMass;
            ApplyImpulse(normal * impulse, dt);
        }
    }

    public class FrictionJoint2D : AnchoredJoint2D
    {
        public float maxForce = 1f;
        public float maxTorque = 1f;

        internal override void Solve(float dt)
        {
            var body = attachedRigidbody;
            float inverseMass = InverseMass(body) + InverseMass(connectedBody);
            if (inverseMass <= 0f || dt <= 0f) return;
            var impulse = -RelativeVelocity() / inverseMass;
            float maxImpulse = maxForce * dt;
            if (impulse.magnitude > maxImpulse) impulse = impulse.normalized * maxImpulse;
            ApplyImpulse(impulse, dt);

            if (!body || InverseMass(body) <= 0f) return;
            float inertia = body.inertia;
            if (inertia <= 0f) return;
            float spin = (body.angularVelocity - (connectedBody ? connectedBody.angularVelocity : 0f)) * Mathf.Deg2Rad;
            float angularImpulse = Mathf.Clamp(-spin * inertia, -maxTorque * dt, maxTorque * dt);
            body.angularVelocity += angularImpulse / inertia * Mathf.Rad2Deg;
        }
    }
}
