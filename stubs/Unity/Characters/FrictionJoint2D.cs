// Stand-in for the Unity engine, written for this project: a joint that brakes its body's motion
// relative to the connected body (or to the world without one), as ground friction seen from
// above: each fixed step it takes away at most maxForce times the step of the linear momentum and
// at most maxTorque times the step of the angular momentum, and moves the body by that change over
// the step as if the joint had acted before the bodies moved. Only dynamic bodies are braked.
namespace UnityEngine
{
    public sealed class FrictionJoint2D : AnchoredJoint2D
    {
        public float maxForce;
        public float maxTorque;

        internal override void Solve(float dt)
        {
            var body = attachedRigidbody;
            if (!body || !body.isActive || body.bodyType != RigidbodyType2D.Dynamic || dt <= 0f) return;

            var relativeVelocity = body.velocity - (connectedBody ? connectedBody.velocity : Vector2.zero);
            var deltaVelocity = Vector2.ClampMagnitude(-relativeVelocity, maxForce * dt / body.mass);
            body.velocity += deltaVelocity;
            body.position += deltaVelocity * dt;

            float inertia = body.freezeRotation ? 0f : body.inertia;
            if (inertia > 0f)
            {
                float relativeAngular = body.angularVelocity - (connectedBody ? connectedBody.angularVelocity : 0f);
                float maxDelta = maxTorque * dt / inertia * Mathf.Rad2Deg;
                float deltaAngular = Mathf.Clamp(-relativeAngular, -maxDelta, maxDelta);
                body.angularVelocity += deltaAngular;
                body.rotation += deltaAngular * dt;
            }
        }
    }
}
