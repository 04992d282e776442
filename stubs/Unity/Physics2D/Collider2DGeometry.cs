// Stand-in for the Unity engine, written for this project: distance and ray tests against a
// rotated box, shared by the collider shapes.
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
    }
}
