/*
 * Each update, writes into IntValue the rounded RectanglePacking estimate of how many items of the
 * given radius fit the WorldRectangle of a referenced object, or of this object when it has no
 * RectangleReference.
 */
using UnityEngine;


public class RectanglePackingCountToInt : AutoSystemData<RectanglePackingCountToInt>
{
    public float radius = 1f;
    
    public class Sys : SimpleSystem<RectanglePackingCountToInt>
    {
        protected override void OnUpdateInstance(RectanglePackingCountToInt obj)
        {
            var intVal = obj.GetComponent<IntValue>();
            var rectRef = obj.GetComponent<RectangleReference>();
            var rectObj = (rectRef ? rectRef.rectangleObject.gameObject : obj.gameObject);
            var bounds = rectObj.GetComponent<WorldRectangle>();
            var predicted = RectanglePacking.GetTriangularPackingEstimatedCount(bounds.rect.width, bounds.rect.height, obj.radius);
            intVal.value = Mathf.RoundToInt(predicted);
        }
    }
}
