/*
 * Turns this object about Z to follow a line's direction at a point set by another object on that
 * line. Each update it reads that object's line, its 1D position plus lineOffset and its selected
 * input and output options, and asks ObjectOnLineUtils for the tangent there.
 */
using Unity.Mathematics;
using UnityEngine;

public class AngleFromLine : AutoSystemData<AngleFromLine>
{
    public GameObject objectOnLine;
    public float lineOffset;

    public class Sys : SimpleSystem<AngleFromLine>
    {
        protected override void OnUpdateInstance(AngleFromLine obj)
        {
            // All three components must be on objectOnLine; if any is missing the rotation is left
            // unchanged for this update.
            if (!GetComponentExtensions.GetMultiComponents(obj.objectOnLine,
                    out ObjectOnLine objectOnLine,
                    out Position1D pos1D,
                    out LineGraphGroupTransfer lineGraphGroupTransfer))
            {
                return;
            }

            var lineObject = objectOnLine.lineObject;
            float input = lineGraphGroupTransfer.inputSelectionState.selectedOption;
            float output = lineGraphGroupTransfer.outputSelectionState.selectedOption;
            var targetPosition = pos1D.position + obj.lineOffset;
            ObjectOnLineUtils.GetPositionAndTangent(lineObject, input, output, targetPosition,
                out var linePosition,
                out var tangent);
            // Only the x and y of the tangent are used, so the line is treated as lying in the XY
            // plane.
            var angle = mathutils.vectorToAngle(tangent.xy);
            // Quaternion.Euler reads the angle as degrees, and the 90 degrees are subtracted from
            // the tangent's angle before the Z rotation is set.
            obj.transform.rotation = Quaternion.Euler(0, 0, angle - 90);
        }
    }
}
