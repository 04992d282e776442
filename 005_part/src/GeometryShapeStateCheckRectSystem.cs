/// <summary>
/// Sets isInside from whether Position2D lies in the referenced shape's WorldRectangle; shapes
/// without one leave isInside untouched.
/// </summary>
public class GeometryShapeStateCheckRectSystem : SimpleSystem<GeometryShapeState>
{
    protected override void OnUpdateInstance(GeometryShapeState obj)
    {
        var rectComp = obj.GetComponent<ShapeObjectReference>().shapeObject.GetComponent<WorldRectangle>();
        if (!rectComp)
            return;
        var positionComp = obj.GetComponent<Position2D>();

        obj.isInside = rectComp.rect.Contains(positionComp.position);
    }
}
