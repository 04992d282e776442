/*
 * Places this object where line1 and line2 cross and stores the crossing's parameter along line1
 * in the FloatValue. Each line is given by its object's position, cut to 2D, and its Direction2D.
 */
using UnityEngine;

public class LineIntersectionToFloatAlongLine1 : AutoSystemData<LineIntersectionToFloatAlongLine1>
{
    public GameObject line1;
    public GameObject line2;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach<LineIntersectionToFloatAlongLine1, FloatValue>((obj, floatVal) =>
            {
                Vector2 origin1 = (Vector2)obj.line1.transform.position;
                Vector2 dir1 = obj.line1.GetComponent<Direction2D>().direction;
                Vector2 origin2 = (Vector2)obj.line2.transform.position;
                Vector2 dir2 = obj.line2.GetComponent<Direction2D>().direction;
                // When no intersection is reported, both the FloatValue and this object's position
                // keep their previous values.
                if (MathExt.LineLineIntersection(out float f, origin1, dir1, origin2, dir2))
                {
                    floatVal.value = f;
                    // f counts multiples of dir1, so origin1 (1,0), dir1 (2,0) and f 1.5 put the
                    // object at (4,0).
                    obj.transform.position = origin1 + dir1 * f;
                }
            });
        }
    }
}
