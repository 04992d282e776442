// Stand-in for the Unity engine, written for this project: the 2D physics queries. They test
// every active, enabled collider (on a simulated body, if any) whose GameObject's layer is in the
// mask; triggers only while queriesHitTriggers. Where one collider is returned and several
// qualify, the one with the lowest z wins, as in Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        private static IEnumerable<Collider2D> Candidates(int layerMask)
        {
            Collider2D.all.RemoveAll(c => c.isDestroyed);
            foreach (var collider in Collider2D.all.ToArray())
            {
                if (!collider.isActive) continue;
                if (collider.isTrigger && !queriesHitTriggers) continue;
                if ((layerMask & (1 << collider.gameObject.layer)) == 0) continue;
                var body = collider.attachedRigidbody;
                if (body && !body.simulated) continue;
                yield return collider;
            }
        }

        private static Collider2D Lowest(IEnumerable<Collider2D> colliders)
        {
            Collider2D best = null;
            foreach (var collider in colliders)
            {
                if (best == null || collider.transform.position.z < best.transform.position.z) best = collider;
            }
            return best;
        }

        private static IEnumerable<Collider2D> InCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (var collider in Candidates(layerMask))
            {
                if (collider.Distance(point) <= radius) yield return collider;
            }
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<Collider2D>();
            foreach (var collider in Candidates(layerMask))
            {
                if (collider.OverlapPoint(point)) hits.Add(collider);
            }
            return Lowest(hits);
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
            => Lowest(InCircle(point, radius, layerMask));

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
            => new List<Collider2D>(InCircle(point, radius, layerMask)).ToArray();

        /// <summary>Fills results with as many overlapping colliders as fit and returns how many.</summary>
        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = DefaultRaycastLayers)
        {
            int count = 0;
            foreach (var collider in InCircle(point, radius, layerMask))
            {
                if (count == results.Length) break;
                results[count++] = collider;
            }
            return count;
        }

        /// <summary>The first collider along the ray; one the ray starts in is hit at distance 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers)
        {
            var hit = new RaycastHit2D();
            if (direction == Vector2.zero) return hit;
            var unit = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (var collider in Candidates(layerMask))
            {
                if (!collider.Raycast(origin, unit, distance, out float d, out var normal)) continue;
                if (d >= best) continue;
                best = d;
                hit = new RaycastHit2D
                {
                    collider = collider,
                    point = origin + unit * d,
                    normal = normal,
                    distance = d,
                    fraction = float.IsInfinity(distance) || distance <= 0f ? 0f : d / distance,
                };
            }
            return hit;
        }
    }

    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        public Collider2D collider { get; set; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }
}
