/*
 * Places this object at a normalized point of another object's WorldRectangle, offset by this
 * object's Position2D when it has one.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class SetPositionInRectangle : AutoSystemData<SetPositionInRectangle>
{
    public GameObject rectangleObject;

    [FormerlySerializedAs("screenPos")]
    public Vector2 normalizedPosition=new Vector2(.5f,.5f);

    public class Sys : SimpleSystem<SetPositionInRectangle>
    {
        protected override void OnUpdateInstance(SetPositionInRectangle obj)
        {
            // (0,0) maps to the rectangle's min corner and (1,1) to its max corner. For x 0..10
            // and y 0..4, the default (0.5,0.5) gives (5,2), and an offset of (1,1) moves it to
            // (6,3).
            Vector2 point = Rect.NormalizedToPoint(obj.rectangleObject.GetComponent<WorldRectangle>().rect,obj.normalizedPosition);
            var positionObj=obj.GetComponent<Position2D>();
            if (positionObj)
            {
                point+=positionObj.position;
            }
            obj.transform.position = point;
        }
    }
}
