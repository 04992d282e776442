/*
 * Writes the 2D distance between two points into this object's FloatValue each update. Each point
 * is taken from obj1 or obj2 when that object, or the object it references, exists; otherwise the
 * stored point is used.
 */
using UnityEngine;

public class CalculateDistance : AutoSystemData<CalculateDistance>
{
    public GameObject obj1;
    public GameObject obj2;
    /// <summary>
    /// point1 and point2 are fallbacks and also keep the last position read, so an unset or lost
    /// object leaves its end where it was last seen.
    /// </summary>
    public Vector2 point1 = Vector2.zero;
    public Vector2 point2 = Vector2.zero;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            UpdateSystem.ForEach<CalculateDistance, FloatValue>((obj, floatValue) =>
            {
                if (obj.obj1)
                {
                    var ref1 = GameObjectReferenceUtils.GetObjectOrReference(obj.obj1);
                    if (ref1)
                    {
                        obj.point1 = GetPosition(ref1);
                    }
                }
                if (obj.obj2)
                {
                    var ref2 = GameObjectReferenceUtils.GetObjectOrReference(obj.obj2);
                    if (ref2)
                    {
                        obj.point2 = GetPosition(ref2);
                    }
                }

                floatValue.value = Vector2.Distance(obj.point1, obj.point2);
            });
        }

        /// <summary>
        /// Position2D takes priority over the transform, and when the transform is used its z is
        /// dropped in the conversion to Vector2.
        /// </summary>
        static Vector2 GetPosition(GameObject obj)
        {
            var pos = obj.GetComponent<Position2D>();
            if (pos)
            {
                return pos.position;
            }
            return obj.transform.position;
        }
    }
}
