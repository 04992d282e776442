/// <summary>
/// Sets isInside from whether Position2D lies in the referenced shape's circle; shapes without
/// CircleComponent leave isInside untouched.
/// </summary>
public class GeometryShapeStateCheckCircleSystem : SimpleSystem<GeometryShapeState>
{
    protected override void OnUpdateInstance(GeometryShapeState obj)
    {
        var circleComp = obj.GetComponent<ShapeObjectReference>().shapeObject.GetComponent<CircleComponent>();
        if (!circleComp)
            return;
        var positionComp = obj.GetComponent<Position2D>();

        obj.isInside = CircleUtils.IsInside(positionComp.position, circleComp.circle);
    }
}
