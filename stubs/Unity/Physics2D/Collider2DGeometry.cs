// Stand-in for the Unity engine, written for this project: distance, ray and overlap tests
// against rotated boxes and circles, shared by the collider shapes.
namespace UnityEngine
{
    internal static class Collider2DGeometry
    {
        private static Vector2 Rotate(Vector2 v, float degrees)
        {
            float a = degrees * Mathf.Deg2Rad, c = Mathf.Cos(a), s = Mathf.Sin(a);
            return new Vector2(v.x * c - v.y * s, v.x * s + v.y * c);
        }

        /// <summary>Signed distance from point to a box of the given half size turned by angle degrees.</summary>
        internal static float BoxDistance(Vector2 center, Vector2 half, float angle, Vector2 point)
        {
            var local = Rotate(point - center, -angle);
            var q = new Vector2(Mathf.Abs(local.x) - half.x, Mathf.Abs(local.y) - half.y);
            float outside = new Vector2(Mathf.Max(q.x, 0f), Mathf.Max(q.y, 0f)).magnitude;
            float inside = Mathf.Min(Mathf.Max(q.x, q.y), 0f);
            return outside + inside;
        }

        /// <summary>Slab test in the box's own frame.</summary>
        internal static bool BoxRaycast(Vector2 center, Vector2 half, float angle, Vector2 origin, Vector2 direction,
            float maxDistance, out float distance, out Vector2 normal)
        {
            distance = 0f;
            normal = -direction;
            var o = Rotate(origin - center, -angle);
            var d = Rotate(direction, -angle);
            if (Mathf.Abs(o.x) <= half.x && Mathf.Abs(o.y) <= half.y) return true;

            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            var enterNormal = Vector2.zero;
            for (int axis = 0; axis < 2; axis++)
            {
                if (Mathf.Abs(d[axis]) < 1e-8f)
                {
                    if (Mathf.Abs(o[axis]) > half[axis]) return false;
                    continue;
                }
                float t1 = (-half[axis] - o[axis]) / d[axis];
                float t2 = (half[axis] - o[axis]) / d[axis];
                float sign = -1f;
                if (t1 > t2)
                {
                    (t1, t2) = (t2, t1);
                    sign = 1f;
                }
                if (t1 > enter)
                {
                    enter = t1;
                    enterNormal = Vector2.zero;
                    enterNormal[axis] = sign;
                }
                exit = Mathf.Min(exit, t2);
            }
            if (enter > exit || enter < 0f || enter > maxDistance) return false;
            distance = enter;
            normal = Rotate(enterNormal, angle);
            return true;
        }

        /// <summary>A circle (radius) or a box (half size, turned by angle degrees) in world space.</summary>
        internal struct Shape
        {
            public Vector2 center, half;
            public float radius, angle;
            public bool isCircle;
        }

        internal static Shape ShapeOf(Collider2D collider) => collider is CircleCollider2D circle
            ? new Shape { center = circle.worldCenter, radius = circle.worldRadius, isCircle = true }
            : new Shape { center = collider.worldCenter, half = ((BoxCollider2D)collider).worldHalfSize, angle = collider.transform.eulerAngles.z };

        /// <summary>
        /// Whether two shapes overlap; if so the unit normal pointing from a toward b, how deep they
        /// overlap along it, and a point of contact.
        /// </summary>
        internal static bool Overlap(Shape a, Shape b, out Vector2 normal, out float depth, out Vector2 point)
        {
            if (a.isCircle) return CircleOverlap(a, b, out normal, out depth, out point);
            if (b.isCircle)
            {
                bool hit = CircleOverlap(b, a, out normal, out depth, out point);
                normal = -normal;
                return hit;
            }
            return BoxOverlap(a, b, out normal, out depth, out point);
        }

        private static bool CircleOverlap(Shape circle, Shape other, out Vector2 normal, out float depth, out Vector2 point)
        {
            if (other.isCircle)
            {
                var d = other.center - circle.center;
                float distance = d.magnitude;
                normal = distance > 1e-6f ? d / distance : Vector2.up;
                depth = circle.radius + other.radius - distance;
                point = circle.center + normal * (circle.radius - depth * 0.5f);
                return depth >= 0f;
            }
            var local = Rotate(circle.center - other.center, -other.angle);
            var half = other.half;
            var closest = new Vector2(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y));
            if (closest != local)
            {
                var toBox = closest - local;
                float distance = toBox.magnitude;
                normal = Rotate(toBox / distance, other.angle);
                depth = circle.radius - distance;
                point = other.center + Rotate(closest, other.angle);
                return depth >= 0f;
            }
            // The centre is inside the box: leave by the nearest face.
            float dx = half.x - Mathf.Abs(local.x), dy = half.y - Mathf.Abs(local.y);
            var outward = dx < dy ? new Vector2(Mathf.Sign(local.x), 0f) : new Vector2(0f, Mathf.Sign(local.y));
            normal = -Rotate(outward, other.angle);
            depth = circle.radius + Mathf.Min(dx, dy);
            point = circle.center;
            return true;
        }

        /// <summary>Separating axis test of two rotated boxes.</summary>
        private static bool BoxOverlap(Shape a, Shape b, out Vector2 normal, out float depth, out Vector2 point)
        {
            var axes = new[] { Rotate(Vector2.right, a.angle), Rotate(Vector2.up, a.angle), Rotate(Vector2.right, b.angle), Rotate(Vector2.up, b.angle) };
            var between = b.center - a.center;
            normal = Vector2.up;
            depth = float.PositiveInfinity;
            point = (a.center + b.center) * 0.5f;
            foreach (var axis in axes)
            {
                float overlap = Reach(a.half, axes[0], axes[1], axis) + Reach(b.half, axes[2], axes[3], axis) - Mathf.Abs(Vector2.Dot(between, axis));
                if (overlap < 0f) return false;
                if (overlap < depth)
                {
                    depth = overlap;
                    normal = Vector2.Dot(between, axis) < 0f ? -axis : axis;
                }
            }
            return true;
        }

        private static float Reach(Vector2 half, Vector2 right, Vector2 up, Vector2 axis)
            => half.x * Mathf.Abs(Vector2.Dot(right, axis)) + half.y * Mathf.Abs(Vector2.Dot(up, axis));
    }
}
