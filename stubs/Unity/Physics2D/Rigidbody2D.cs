// Stand-in for the Unity engine, written for this project: a 2D rigid body. Its position and
// rotation are its Transform's (a position set outside a step reaches the Transform at the next
// step); Physics2D.Simulate integrates the forces, gravity and drag.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        internal static readonly List<Rigidbody2D> all = new List<Rigidbody2D>();

        private float massValue = 1f;
        private float? inertiaValue;
        private float rotationValue;
        private bool sleeping;
        internal Vector2 force;
        internal float torque;

        public Vector2 velocity;
        public float angularVelocity;
        public float drag;
        public float angularDrag = 0.05f;
        public float gravityScale = 1f;
        public bool simulated = true;
        /// <summary>
        /// The mass getter never looks at useAutoMass, so mass stays as set. Unity instead works it
        /// out from the colliders' density.
        /// </summary>
        public bool useAutoMass;
        public bool freezeRotation
        {
            get => (constraints & RigidbodyConstraints2D.FreezeRotation) != 0;
            set => constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation;
        }
        public RigidbodyType2D bodyType;
        public RigidbodyConstraints2D constraints;
        public RigidbodyInterpolation2D interpolation;
        public CollisionDetectionMode2D collisionDetectionMode;
        /// <summary>
        /// This class never reads sleepMode. A body here starts awake whatever the mode, and sleeps
        /// only after Sleep(). In Unity, a StartAsleep body starts asleep, and resting bodies fall
        /// asleep on their own.
        /// </summary>
        public RigidbodySleepMode2D sleepMode = RigidbodySleepMode2D.StartAwake;
        /// <summary>
        /// centerOfMass stays where it is set, zero by default. Unity works it out from the
        /// attached colliders.
        /// </summary>
        public Vector2 centerOfMass;

        public Rigidbody2D()
        {
            all.Add(this);
        }

        public float mass
        {
            get => massValue;
            set => massValue = Mathf.Max(value, 0.0001f);
        }

        /// <summary>Set, or worked out from the attached colliders about the centre of mass.</summary>
        public float inertia
        {
            get => inertiaValue ?? Collider2D.Inertia(this);
            set => inertiaValue = value;
        }

        public bool isKinematic
        {
            get => bodyType == RigidbodyType2D.Kinematic;
            set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }

        /// <summary>
        /// Set outside a step, the body moves at once but its Transform only at the next step, as
        /// in the engine; a Transform moved meanwhile wins.
        /// </summary>
        public Vector2 position
        {
            get => pendingPosition.HasValue && (Vector2)transform.position == pendingFrom ? pendingPosition.Value : (Vector2)transform.position;
            set
            {
                if (Physics2D.simulating) transform.position = new Vector3(value.x, value.y, transform.position.z);
                else
                {
                    pendingPosition = value;
                    pendingFrom = transform.position;
                }
            }
        }

        private Vector2? pendingPosition;
        private Vector2 pendingFrom;

        internal void SyncTransform()
        {
            if (pendingPosition.HasValue && (Vector2)transform.position == pendingFrom)
                transform.position = new Vector3(pendingPosition.Value.x, pendingPosition.Value.y, transform.position.z);
            pendingPosition = null;
        }

        public float rotation
        {
            get
            {
                float z = transform.eulerAngles.z;
                return Mathf.Abs(Mathf.DeltaAngle(z, rotationValue)) < 0.001f ? rotationValue : rotationValue = z;
            }
            set
            {
                rotationValue = value;
                var euler = transform.eulerAngles;
                transform.eulerAngles = new Vector3(euler.x, euler.y, value);
            }
        }

        public Vector2 worldCenterOfMass => position + (Vector2)(Quaternion.Euler(0f, 0f, rotation) * centerOfMass);

        /// <summary>
        /// The stub teleports the body, as setting position does. Unity's MovePosition moves it
        /// there over the next step.
        /// </summary>
        public void MovePosition(Vector2 position) => this.position = position;
        public void MoveRotation(float angle) => rotation = angle;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else this.force += force;
            sleeping = false;
        }

        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
            var arm = position - worldCenterOfMass;
            float turn = arm.x * force.y - arm.y * force.x;
            AddForce(force, mode);
            AddTorque(turn, mode);
        }

        /// <summary>Torque in Box2D's units (radians); angularVelocity is in degrees per second.</summary>
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
            {
                float i = inertia;
                if (i > 0f) angularVelocity += torque / i * Mathf.Rad2Deg;
            }
            else this.torque += torque;
            sleeping = false;
        }

        public Vector2 GetPointVelocity(Vector2 point)
        {
            var arm = point - worldCenterOfMass;
            return velocity + new Vector2(-arm.y, arm.x) * angularVelocity * Mathf.Deg2Rad;
        }

        public void WakeUp() => sleeping = false;
        public void Sleep() => sleeping = true;
        public bool IsSleeping() => sleeping;
        public bool IsAwake() => !sleeping;

        internal bool isActive => this && simulated && gameObject.activeInHierarchy;

        /// <summary>One step of semi-implicit Euler with Unity's drag: v /= 1 + dt * drag.</summary>
        internal void Integrate(float dt)
        {
            if (bodyType == RigidbodyType2D.Dynamic && !sleeping)
            {
                velocity += (Physics2D.gravity * gravityScale + force / mass) * dt;
                velocity *= 1f / (1f + dt * drag);
                float i = inertia;
                if (i > 0f) angularVelocity += torque / i * Mathf.Rad2Deg * dt;
                angularVelocity *= 1f / (1f + dt * angularDrag);
                if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) velocity.x = 0f;
                if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) velocity.y = 0f;
                if (freezeRotation) angularVelocity = 0f;
            }
            force = Vector2.zero;
            torque = 0f;
            if (bodyType == RigidbodyType2D.Static || sleeping) return;
            position += velocity * dt;
            if (angularVelocity != 0f) rotation += angularVelocity * dt;
        }
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1,
    }

    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2,
    }

    [System.Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezePosition = 3,
        FreezeRotation = 4,
        FreezeAll = 7,
    }

    public enum RigidbodyInterpolation2D
    {
        None = 0,
        Interpolate = 1,
        Extrapolate = 2,
    }

    public enum RigidbodySleepMode2D
    {
        NeverSleep = 0,
        StartAwake = 1,
        StartAsleep = 2,
    }

    public enum CollisionDetectionMode2D
    {
        Discrete = 0,
        Continuous = 1,
    }
}
