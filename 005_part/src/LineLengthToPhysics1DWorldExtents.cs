/*
 * Each update sets the object's World1DExtents to run from 0 to its LineLength, so a length of 12
 * gives [0, 12]. If either component is absent, nothing changes.
 */
using UnityEngine;

public class LineLengthToPhysics1DWorldExtents : AutoSystemData<LineLengthToPhysics1DWorldExtents>
{
    public class Sys : SimpleSystem<LineLengthToPhysics1DWorldExtents>
    {
        protected override void OnUpdateInstance(LineLengthToPhysics1DWorldExtents obj)
        {
            var length = obj.GetComponent<LineLength>();
            if (!length)
                return;
            
            var extents = obj.GetComponent<World1DExtents>();
            if (!extents)
                return;

            extents.range = new FloatRange() {max = length.length, min = 0};
        }
    }
}
