// Stand-in for the Unity engine, written for this project: contacts between 2D colliders. After
// the bodies and joints have moved, each Physics2D.Simulate finds every overlapping pair of
// colliders of which at least one is on a body, skipping pairs of layers set to ignore each other
// (Physics2D.IgnoreLayerCollision). A pair of solid colliders is a collision: the
// dynamic bodies are pushed apart along the contact normal, sharing the push by their inverse
// masses, and lose their approaching speed (no bounce). Then the scripts on both colliders' (and
// bodies') GameObjects get OnCollisionEnter2D/Stay2D/Exit2D, or OnTriggerEnter2D/Stay2D/Exit2D
// when either is a trigger. GetContacts returns the contacts of the last step, OverlapCollider
// tests the shapes where they stand.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct ContactFilter2D
    {
        public bool useTriggers;
        public bool useLayerMask;
        public LayerMask layerMask;

        public void SetLayerMask(LayerMask layerMask)
        {
            this.layerMask = layerMask;
            useLayerMask = true;
        }

        public ContactFilter2D NoFilter()
        {
            useTriggers = true;
            useLayerMask = false;
            layerMask = -1;
            return this;
        }

        internal bool Passes(Collider2D collider)
            => (useTriggers || !collider.isTrigger) && (!useLayerMask || (layerMask & (1 << collider.gameObject.layer)) != 0);
    }

    /// <summary>Seen from one collider: collider and rigidbody are the other side, otherCollider and otherRigidbody its own.</summary>
    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody => collider ? collider.attachedRigidbody : null;
        public Rigidbody2D otherRigidbody => otherCollider ? otherCollider.attachedRigidbody : null;
    }

    /// <summary>Seen from the receiver: collider is the incoming one, otherCollider the receiver's own.</summary>
    public class Collision2D
    {
        internal ContactPoint2D[] contactArray = new ContactPoint2D[0];

        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody => collider ? collider.attachedRigidbody : null;
        public Rigidbody2D otherRigidbody => otherCollider ? otherCollider.attachedRigidbody : null;
        public Vector2 relativeVelocity { get; internal set; }
        public int contactCount => contactArray.Length;
        public ContactPoint2D[] contacts => contactArray;
    }

    public struct PhysicsJobOptions2D
    {
        public bool useMultithreading { get; set; }
    }

    public abstract partial class Collider2D
    {
        [System.NonSerialized] internal readonly List<ContactPoint2D> lastContacts = new List<ContactPoint2D>();

        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results) => Physics2D.OverlapCollider(this, contactFilter, results);

        public int GetContacts(ContactFilter2D contactFilter, ContactPoint2D[] contacts)
        {
            int count = 0;
            foreach (var contact in lastContacts)
            {
                if (count == contacts.Length) break;
                if (contact.collider && contact.collider.isActive && contactFilter.Passes(contact.collider)) contacts[count++] = contact;
            }
            return count;
        }
    }

    public static partial class Physics2D
    {
        private static Dictionary<(Collider2D, Collider2D), bool> touching = new Dictionary<(Collider2D, Collider2D), bool>();

        public static PhysicsJobOptions2D jobOptions { get; set; }

        private static IEnumerable<Collider2D> Simulated()
        {
            Collider2D.all.RemoveAll(c => c.isDestroyed);
            foreach (var collider in Collider2D.all.ToArray())
            {
                var body = collider.attachedRigidbody;
                if (collider.isActive && (!body || body.simulated)) yield return collider;
            }
        }

        private static int Fill(Collider2DGeometry.Shape shape, Collider2D self, ContactFilter2D filter, Collider2D[] results)
        {
            int count = 0;
            var body = self ? self.attachedRigidbody : null;
            foreach (var collider in Simulated())
            {
                if (count == results.Length) break;
                if (collider == self || body && collider.attachedRigidbody == body || !filter.Passes(collider)) continue;
                if (Collider2DGeometry.Overlap(shape, Collider2DGeometry.ShapeOf(collider), out _, out _, out _)) results[count++] = collider;
            }
            return count;
        }

        public static int OverlapCollider(Collider2D collider, ContactFilter2D contactFilter, Collider2D[] results)
            => Fill(Collider2DGeometry.ShapeOf(collider), collider, contactFilter, results);

        public static int OverlapBoxNonAlloc(Vector2 point, Vector2 size, float angle, Collider2D[] results, int layerMask = DefaultRaycastLayers)
        {
            var filter = new ContactFilter2D { useTriggers = queriesHitTriggers, useLayerMask = true, layerMask = layerMask };
            return Fill(new Collider2DGeometry.Shape { center = point, half = size * 0.5f, angle = angle }, null, filter, results);
        }

        private static void StepContacts()
        {
            var colliders = new List<Collider2D>(Simulated());
            var bodies = colliders.ConvertAll(c => c.attachedRigidbody);
            var shapes = colliders.ConvertAll(Collider2DGeometry.ShapeOf);
            var extents = colliders.ConvertAll(c => c.Extents());
            foreach (var collider in colliders) collider.lastContacts.Clear();
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            var collisions = new Dictionary<(Collider2D, Collider2D), Vector2>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = bodies[i], bodyB = bodies[j];
                    // Any pair with at least one body reports contacts here, even a kinematic body
                    // against a static or kinematic one; Unity reports such collisions only with
                    // useFullKinematicContacts.
                    if (!bodyA && !bodyB || bodyA == bodyB || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
                    var gap = shapes[i].center - shapes[j].center;
                    if (Mathf.Abs(gap.x) > extents[i].x + extents[j].x || Mathf.Abs(gap.y) > extents[i].y + extents[j].y) continue;
                    if (!Collider2DGeometry.Overlap(shapes[i], shapes[j], out var normal, out var depth, out var point)) continue;

                    bool trigger = a.isTrigger || b.isTrigger;
                    now[(a, b)] = trigger;
                    var velocity = (bodyB ? bodyB.velocity : Vector2.zero) - (bodyA ? bodyA.velocity : Vector2.zero);
                    // The stub makes one contact point per overlapping pair, where Box2D's
                    // manifolds can hold two.
                    a.lastContacts.Add(new ContactPoint2D { point = point, normal = -normal, collider = b, otherCollider = a });
                    b.lastContacts.Add(new ContactPoint2D { point = point, normal = normal, collider = a, otherCollider = b });
                    if (trigger) continue;
                    collisions[(a, b)] = velocity;
                    Separate(bodyA, bodyB, normal, depth);
                }
            }

            var before = touching;
            touching = now;
            foreach (var pair in now)
            {
                string phase = before.ContainsKey(pair.Key) ? "Stay" : "Enter";
                if (pair.Value) SendTrigger(pair.Key, phase);
                else SendCollision(pair.Key, phase, collisions[pair.Key]);
            }
            foreach (var pair in before)
            {
                if (now.ContainsKey(pair.Key) || !pair.Key.Item1 || !pair.Key.Item2) continue;
                if (pair.Value) SendTrigger(pair.Key, "Exit");
                else SendCollision(pair.Key, "Exit", Vector2.zero);
            }
        }

        /// <summary>
        /// The stub pushes the bodies fully apart in one step and cancels only the approaching
        /// speed along the normal, with no friction or restitution. Box2D in Unity corrects overlap
        /// gradually and applies the materials' friction and bounce.
        /// </summary>
        private static void Separate(Rigidbody2D a, Rigidbody2D b, Vector2 normal, float depth)
        {
            float inverseA = a && a.bodyType == RigidbodyType2D.Dynamic ? 1f / a.mass : 0f;
            float inverseB = b && b.bodyType == RigidbodyType2D.Dynamic ? 1f / b.mass : 0f;
            float total = inverseA + inverseB;
            if (total <= 0f) return;
            if (inverseA > 0f) a.position -= normal * (depth * inverseA / total);
            if (inverseB > 0f) b.position += normal * (depth * inverseB / total);
            var approach = Vector2.Dot((b ? b.velocity : Vector2.zero) - (a ? a.velocity : Vector2.zero), normal);
            if (approach >= 0f) return;
            float impulse = -approach / total;
            if (inverseA > 0f) a.velocity -= normal * (impulse * inverseA);
            if (inverseB > 0f) b.velocity += normal * (impulse * inverseB);
        }

        private static void SendTrigger((Collider2D a, Collider2D b) pair, string phase)
        {
            Send(pair.a, "OnTrigger" + phase + "2D", pair.b);
            Send(pair.b, "OnTrigger" + phase + "2D", pair.a);
        }

        private static void SendCollision((Collider2D a, Collider2D b) pair, string phase, Vector2 relativeVelocity)
        {
            Send(pair.a, "OnCollision" + phase + "2D", MakeCollision(pair.a, pair.b, relativeVelocity, phase));
            Send(pair.b, "OnCollision" + phase + "2D", MakeCollision(pair.b, pair.a, -relativeVelocity, phase));
        }

        private static Collision2D MakeCollision(Collider2D receiver, Collider2D incoming, Vector2 relativeVelocity, string phase)
        {
            var collision = new Collision2D { collider = incoming, otherCollider = receiver, relativeVelocity = relativeVelocity };
            if (phase != "Exit") collision.contactArray = receiver.lastContacts.FindAll(c => c.collider == incoming).ToArray();
            return collision;
        }

        /// <summary>Sends to every script, enabled or not, on the collider's GameObject and, if elsewhere, its body's.</summary>
        private static void Send(Collider2D receiver, string message, object argument)
        {
            foreach (var script in receiver.GetComponents<MonoBehaviour>()) World.SendMessage(script, message, argument);
            var body = receiver.attachedRigidbody;
            if (!body || body.gameObject == receiver.gameObject) return;
            foreach (var script in body.GetComponents<MonoBehaviour>()) World.SendMessage(script, message, argument);
        }
    }
}
