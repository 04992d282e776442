/*
 * Places objects along a line graph from their 1D position. TransformSys turns Position1D into a
 * world position using the options selected in LineGraphGroupTransfer, or 0 when that component is
 * absent. TransformApplyToPos2DSys copies the result into Position2D, and AddToGroupSys registers
 * the object with its line's ObjectOnLineGroup each update. totalOverlap is filled in by
 * ObjectOnLineSimulationGroup.
 */
using Unity.Mathematics;
using UnityEngine;

public class ObjectOnLine : AutoSystemData<ObjectOnLine>
{
    // Reference to the line object
    public GameObject lineObject;
    /// <summary>
    /// The sum of this object's influenceOnLine over every line list that contains it, reset and
    /// rebuilt each update.
    /// </summary>
    internal float totalOverlap;

    public class TransformSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((ObjectOnLine obj, Position1D pos1D) =>
            {
                var lineObject = obj.lineObject;
                var lineGraphGroupTransfer = obj.GetComponent<LineGraphGroupTransfer>();
                // Without a LineGraphGroupTransfer both options fall back to 0.
                float input = lineGraphGroupTransfer ? lineGraphGroupTransfer.inputSelectionState.selectedOption : 0;
                float output =
                    lineGraphGroupTransfer ? lineGraphGroupTransfer.outputSelectionState.selectedOption : 0;
                ObjectOnLineUtils.GetPositionAndTangent(lineObject, input, output, pos1D.position,
                    out var linePosition,
                    out var tangent);
                // Only the position is applied here; the tangent is not used.
                obj.gameObject.transform.position = linePosition;
            });
        }
    }

    public class TransformApplyToPos2DSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            UpdateSystem.ForEach((ObjectOnLine objOnLine, Position2D pos2d) =>
            {
                // The transform's z is dropped in the conversion to Position2D.
                pos2d.position = objOnLine.transform.position;
            });
        }
    }
    
    public class AddToGroupSys : SimpleSystem<ObjectOnLine>
    {
        protected override void OnUpdateInstance(ObjectOnLine obj)
        {
            if (!obj.lineObject)
            {
                return;
            }
            var lineSimulationGroup = obj.lineObject.GetComponent<ObjectOnLineGroup>();
            if (!lineSimulationGroup)
            {
                return;
            }
            // The object is added again every update, so the group list must be emptied each
            // update to avoid duplicates.
            lineSimulationGroup.mainObjects.Add(obj.gameObject);
        }
    }
    
    
}
