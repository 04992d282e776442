/*
 * Each update, writes the number of positions in a Position2DList into this object's IntValue.
 */
using UnityEngine;


public class PositionCountToInt : AutoSystemData<PositionCountToInt>
{
    public GameObject positionsObject;

    public class Sys : SimpleSystem<PositionCountToInt>
    {
        protected override void OnUpdateInstance(PositionCountToInt obj)
        {
            // An unset positionsObject falls back to this object's own list.
            var sourceObject = obj.positionsObject ? obj.positionsObject : obj.gameObject;
            
            var intVal = obj.GetComponent<IntValue>();
            var positionList = sourceObject.GetComponent<Position2DList>();
            intVal.value = positionList.positions.Length;
        }
    }
}
