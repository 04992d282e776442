/*
 * Every update, sorts each object on a line into before, inside or beyond that line's
 * World1DExtents range, and stores the result in state. The range is widened on both sides by the
 * object's own radius.
 */
using Unity.Mathematics;
using UnityEngine;

public class Bounds1DState : AutoSystemData<Bounds1DState>
{
    public enum State
    {
        OutMin,
        In,
        OutMax,
    }
    
    internal State state;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach<Bounds1DState, ObjectOnLine, Radius, Position1D>((obj, objectOnLine, radius, pos1D) =>
            {
                // Objects with no line, or whose line has no World1DExtents, keep their previous
                // state.
                if (!objectOnLine.lineObject)
                    return;
                
                var extents = objectOnLine.lineObject.GetComponent<World1DExtents>();

                if (!extents)
                    return;
            
                // With range 0..10 and radius 1, a position of -1.5 is OutMin, -1 and 11 are still
                // In, and 11.5 is OutMax.
                var posOutMin = pos1D.position < (extents.range.min - radius.value);
                var posOutMax = pos1D.position > (extents.range.max + radius.value);

                if (posOutMin)
                {
                    obj.state = State.OutMin;
                }
                else if (posOutMax)
                {
                    obj.state = State.OutMax;
                }
                else
                {
                    obj.state = State.In;
                }
            });
        }
    }
}
