// Stand-in for the Unity engine, written for this project: 2D collider shapes. They give a body
// its inertia and answer the point and overlap tests of Physics2D.
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract partial class Collider2D : Behaviour
    {
        internal static readonly List<Collider2D> all = new List<Collider2D>();

        public Vector2 offset;
        public bool isTrigger;
        public bool usedByEffector;
        public PhysicsMaterial2D sharedMaterial;

        protected Collider2D()
        {
            all.Add(this);
        }

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal bool isActive => this && isActiveAndEnabled;

        internal Vector2 worldCenter => transform.TransformPoint(offset);

        /// <summary>The shape's area and its moment of inertia per unit mass about its own centre.</summary>
        internal abstract float Area { get; }
        internal abstract float InertiaPerMass { get; }

        /// <summary>True when the world point lies inside the shape.</summary>
        public abstract bool OverlapPoint(Vector2 point);

        public Bounds bounds
        {
            get
            {
                var extents = Extents();
                return new Bounds(worldCenter, new Vector3(extents.x * 2f, extents.y * 2f, 0f));
            }
        }

        internal abstract Vector2 Extents();

        /// <summary>
        /// Signed distance from the world point to the shape's edge, negative inside. A shape without
        /// its own answers for its bounds.
        /// </summary>
        internal virtual float Distance(Vector2 point) => Collider2DGeometry.BoxDistance(bounds.center, bounds.extents, 0f, point);

        /// <summary>Where a ray (unit direction) first enters the shape, if within maxDistance; a ray starting inside hits at 0.</summary>
        internal virtual bool Raycast(Vector2 origin, Vector2 direction, float maxDistance, out float distance, out Vector2 normal)
            => Collider2DGeometry.BoxRaycast(bounds.center, bounds.extents, 0f, origin, direction, maxDistance, out distance, out normal);

        internal static float Inertia(Rigidbody2D body)
        {
            float totalArea = 0f, inertia = 0f;
            var colliders = body.GetComponentsInChildren<Collider2D>();
            foreach (var c in colliders) totalArea += c.Area;
            if (totalArea <= 0f) return 0f;
            var centre = body.worldCenterOfMass;
            foreach (var c in colliders)
            {
                float m = body.mass * c.Area / totalArea;
                inertia += m * (c.InertiaPerMass + (c.worldCenter - centre).sqrMagnitude);
            }
            return inertia;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float worldRadius => radius * Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y));
        internal override float Area => Mathf.PI * worldRadius * worldRadius;
        internal override float InertiaPerMass => worldRadius * worldRadius * 0.5f;
        internal override Vector2 Extents() => new Vector2(worldRadius, worldRadius);
        public override bool OverlapPoint(Vector2 point) => (point - worldCenter).sqrMagnitude <= worldRadius * worldRadius;
        internal override float Distance(Vector2 point) => (point - worldCenter).magnitude - worldRadius;

        internal override bool Raycast(Vector2 origin, Vector2 direction, float maxDistance, out float distance, out Vector2 normal)
        {
            distance = 0f;
            normal = -direction;
            var m = origin - worldCenter;
            float b = Vector2.Dot(m, direction);
            float c = m.sqrMagnitude - worldRadius * worldRadius;
            if (c <= 0f) return true;
            float discriminant = b * b - c;
            if (b > 0f || discriminant < 0f) return false;
            distance = -b - Mathf.Sqrt(discriminant);
            if (distance > maxDistance) return false;
            normal = (origin + direction * distance - worldCenter) / worldRadius;
            return true;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public float edgeRadius;

        internal Vector2 worldSize => Vector2.Scale(size, transform.lossyScale);
        internal override float Area => Mathf.Abs(worldSize.x * worldSize.y);
        internal override float InertiaPerMass => worldSize.sqrMagnitude / 12f;

        internal override Vector2 Extents()
        {
            var half = worldSize * 0.5f;
            float angle = transform.eulerAngles.z * Mathf.Deg2Rad;
            float c = Mathf.Abs(Mathf.Cos(angle)), s = Mathf.Abs(Mathf.Sin(angle));
            return new Vector2(half.x * c + half.y * s, half.x * s + half.y * c);
        }

        /// <summary>
        /// This test ignores edgeRadius and matches only the inner rectangle, unlike Distance and
        /// Raycast below; the engine's OverlapPoint also counts the rounded rim that edgeRadius
        /// adds.
        /// </summary>
        public override bool OverlapPoint(Vector2 point)
        {
            Vector2 local = transform.InverseTransformPoint(point);
            local -= offset;
            return Mathf.Abs(local.x) <= size.x * 0.5f && Mathf.Abs(local.y) <= size.y * 0.5f;
        }

        internal Vector2 worldHalfSize => new Vector2(Mathf.Abs(worldSize.x), Mathf.Abs(worldSize.y)) * 0.5f;

        internal override float Distance(Vector2 point)
            => Collider2DGeometry.BoxDistance(worldCenter, worldHalfSize, transform.eulerAngles.z, point) - edgeRadius;

        internal override bool Raycast(Vector2 origin, Vector2 direction, float maxDistance, out float distance, out Vector2 normal)
            => Collider2DGeometry.BoxRaycast(worldCenter, worldHalfSize + new Vector2(edgeRadius, edgeRadius), transform.eulerAngles.z, origin, direction, maxDistance, out distance, out normal);
    }

    public class PhysicsMaterial2D : Object
    {
        public float friction = 0.4f;
        public float bounciness;
    }
}
