// Stand-in for the Unity engine, written for this project: a joint pulling a point of its body
// (anchor, local) toward a world target, as Box2D's mouse joint does: a spring of the given
// frequency and damping ratio, scaled by the body's mass, whose force is capped at maxForce. Each
// fixed step the joint pass of Physics2D.Simulate changes the body's velocity, and moves it by
// that change over the step as if the joint had acted before the bodies moved. Only dynamic
// bodies are pulled. With autoConfigureTarget, a target not yet set is taken from the anchor's
// world position at the start of the joint's first step, holding the body where it is.
namespace UnityEngine
{
    public sealed class TargetJoint2D : Joint2D
    {
        private Vector2 targetValue;
        private bool targetSet;

        public Vector2 anchor;
        public bool autoConfigureTarget = true;
        public float maxForce = 1000f;
        public float dampingRatio = 1f;
        public float frequency = 5f;

        public Vector2 target
        {
            get => targetValue;
            set
            {
                targetValue = value;
                targetSet = true;
            }
        }

        internal override void Prepare()
        {
            if (autoConfigureTarget && !targetSet) target = transform.TransformPoint(anchor);
        }

        internal override void Solve(float dt)
        {
            var body = attachedRigidbody;
            if (!body || !body.isActive) return;
            Vector2 worldAnchor = transform.TransformPoint(anchor);
            if (body.bodyType != RigidbodyType2D.Dynamic || dt <= 0f) return;

            float mass = body.mass, inverseMass = 1f / mass;
            float inertia = body.freezeRotation ? 0f : body.inertia;
            float inverseInertia = inertia > 0f ? 1f / inertia : 0f;

            // Soft constraint: gamma softens it, beta feeds the position error back.
            float omega = 2f * Mathf.PI * frequency;
            float damping = 2f * mass * dampingRatio * omega;
            float stiffness = mass * omega * omega;
            float gamma = dt * (damping + dt * stiffness);
            if (gamma != 0f) gamma = 1f / gamma;
            float beta = dt * stiffness * gamma;

            var r = worldAnchor - body.worldCenterOfMass;
            float w = body.angularVelocity * Mathf.Deg2Rad;
            var pointVelocity = body.velocity + new Vector2(-w * r.y, w * r.x);
            var rhs = -(pointVelocity + (worldAnchor - targetValue) * beta);

            // K = [1/m + r.y^2/I + gamma, -r.x r.y/I; -r.x r.y/I, 1/m + r.x^2/I + gamma]
            float k11 = inverseMass + inverseInertia * r.y * r.y + gamma;
            float k12 = -inverseInertia * r.x * r.y;
            float k22 = inverseMass + inverseInertia * r.x * r.x + gamma;
            float det = k11 * k22 - k12 * k12;
            if (det == 0f) return;
            var impulse = new Vector2((k22 * rhs.x - k12 * rhs.y) / det, (k11 * rhs.y - k12 * rhs.x) / det);
            float maxImpulse = maxForce * dt;
            if (impulse.magnitude > maxImpulse) impulse = impulse.normalized * maxImpulse;

            var deltaVelocity = impulse * inverseMass;
            float deltaAngular = inverseInertia * (r.x * impulse.y - r.y * impulse.x) * Mathf.Rad2Deg;
            body.velocity += deltaVelocity;
            body.angularVelocity += deltaAngular;
            body.position += deltaVelocity * dt;
            if (deltaAngular != 0f) body.rotation += deltaAngular * dt;
            body.WakeUp();
        }
    }
}
