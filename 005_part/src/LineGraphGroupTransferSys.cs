/*
 * Moves an object riding a line graph onto a neighbouring line when it passes an end of its
 * current line, choosing the neighbour by a smoothed selection index. Each frame Sys compares the
 * object's position with the current line's extents. Near an end, when openSiblingsAsInput or
 * openSiblingsAsOutput is non-empty, it hands over at once. Otherwise it measures how far the
 * object overshoots the start or the end and feeds that into two SelectionState machines. Once the
 * overshoot reaches transitionRange.max, it calls LineGraphGroupTransferUtils.Transfer with the
 * rounded selected index. The inputOption values being eased toward are written by
 * LineGraphSelectionInput's system.
 */
using System;
using Unity.Mathematics;
using UnityEngine;
using float2 = Unity.Mathematics.float2;

public class LineGraphGroupTransfer : AutoSystemData<LineGraphGroupTransfer>
{
    /// <summary>
    /// Start side of the line, choosing among its open inputs; outputSelectionState does the same
    /// for the end side and its open outputs.
    /// </summary>
    internal SelectionState inputSelectionState;
    internal SelectionState outputSelectionState;

    internal enum SelectionLockedState
    {
        Open, Locked
    }

    /// <summary>
    /// inputOption is the index being asked for, selectedOption is a fractional index eased toward
    /// it, and selectedOptionLockValue is selectedOption as captured when the lock engaged.
    /// </summary>
    [Serializable]
    internal struct SelectionState
    {
        internal float inputOption;
        internal float selectedOption;
        internal float selectedOptionLockValue;
        internal SelectionLockedState lockedState;
    }

    /// <summary>
    /// Overshoot distances past a line end; the lock and snap run across this range, and a transfer
    /// happens once the overshoot reaches max, 5 by default.
    /// </summary>
    internal FloatRange transitionRange = new FloatRange(4, 5);

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((LineGraphGroupTransfer obj, Position1D posComp, ObjectOnLine objectOnLine, LineGraphSelectionInput input) =>
            {
                if(!objectOnLine.lineObject.GetMultiComponents(out GraphNode graphNode, out World1DExtents worldExtents))
                    return;
                
                // Early hand-over within transitionRange.max of the end, to the first open output;
                // the input selection is preset to this line's index among the new line's open
                // inputs.
                if(graphNode.openSiblingsAsInput.Count > 0 && posComp.position > worldExtents.range.max - obj.transitionRange.max)
                {
                    var newLineObject = graphNode.openOutputObjects[0];
                    var newInputIndex = newLineObject.GetComponent<GraphNode>().openInputObjects.IndexOf(graphNode.gameObject);

                    obj.inputSelectionState.selectedOptionLockValue = newInputIndex;
                    obj.inputSelectionState.selectedOption = newInputIndex;
                    obj.inputSelectionState.inputOption = newInputIndex;

                    LineGraphGroupTransferUtils.Transfer(obj.gameObject, newLineObject, true);
                    return;
                }

                if(graphNode.openSiblingsAsOutput.Count > 0 && posComp.position < worldExtents.range.min + obj.transitionRange.max)
                {
                    var newLineObject = graphNode.openInputObjects[0];
                    var newOutputIndex = newLineObject.GetComponent<GraphNode>().openOutputObjects.IndexOf(graphNode.gameObject);

                    obj.outputSelectionState.selectedOptionLockValue = newOutputIndex;
                    obj.outputSelectionState.selectedOption = newOutputIndex;
                    obj.outputSelectionState.inputOption = newOutputIndex;

                    LineGraphGroupTransferUtils.Transfer(obj.gameObject, newLineObject, false);
                    return;
                }

                // Overshoot before the start, e.g. range.min 0 and position -3 give 3; positions
                // inside the line clamp to 0, as on the end side below.
                var inputTransitionPos = -(posComp.position - worldExtents.range.min);
                inputTransitionPos = math.max(0, inputTransitionPos);

                var outputTransitionPos = posComp.position - worldExtents.range.max;
                outputTransitionPos = math.max(0, outputTransitionPos);

                obj.inputSelectionState = UpdateSelectionState(obj.inputSelectionState, obj.transitionRange, inputTransitionPos);
                obj.outputSelectionState = UpdateSelectionState(obj.outputSelectionState, obj.transitionRange, outputTransitionPos);

                //when done with the transition, order a transfer
                if(graphNode.openInputObjects.Count > 0 && inputTransitionPos >= obj.transitionRange.max)
                {
                    var inputIndex = Mathf.RoundToInt(obj.inputSelectionState.selectedOption);
                    LineGraphGroupTransferUtils.Transfer(obj.gameObject, graphNode.openInputObjects[inputIndex], false);
                }
                else if(graphNode.openOutputObjects.Count > 0 && outputTransitionPos >= obj.transitionRange.max)
                {
                    var outputIndex = Mathf.RoundToInt(obj.outputSelectionState.selectedOption);
                    
                    LineGraphGroupTransferUtils.Transfer(obj.gameObject, graphNode.openOutputObjects[outputIndex], true);
                }
            });
        }

        static SelectionState UpdateSelectionState(SelectionState obj, FloatRange transitionRange, float transitionPos)
        {
            var progress = FloatRangeUtils.GetNormalizedInRange(transitionRange, transitionPos);

            switch(obj.lockedState)
            {
                case SelectionLockedState.Open:
                //if the player enters a transition state, then lock the state
                if(progress > 0)
                {
                    obj.lockedState = SelectionLockedState.Locked;
                    // Capturing selectedOption here fixes the starting point of the snap below, so
                    // input arriving mid-transition cannot move it.
                    obj.selectedOptionLockValue = obj.selectedOption;
                }
                break;
                
                case SelectionLockedState.Locked:
                //if the player exits the transition state, then open the state
                if(progress <= 0)
                {
                    obj.lockedState = SelectionLockedState.Open;
                }
                break;

                default:
                throw new ArgumentOutOfRangeException();
            }
            
            switch(obj.lockedState)
            {
                case SelectionLockedState.Open:
                // Open: ease toward the requested index by a deltaTime*5 share of the gap, about
                // 8% per frame at 60 frames per second.
                obj.selectedOption = math.lerp(obj.selectedOption, obj.inputOption, Time.deltaTime * 5);
                break;
                
                case SelectionLockedState.Locked:
                // Locked: move from the captured fractional index toward its nearest whole index
                // as progress rises, e.g. 1.3 toward 1; the transfer then rounds the result.
                obj.selectedOption = Interpolation.Hermite(obj.selectedOptionLockValue, Mathf.Round(obj.selectedOptionLockValue), progress);
                // Pinning inputOption means the Open branch resumes from the captured index until
                // new input overwrites it.
                obj.inputOption = obj.selectedOptionLockValue;
                break;

                default:
                throw new ArgumentOutOfRangeException();
            }

            return obj;
        }
    }
}

internal static class LineGraphGroupTransferUtils
{
    /// <summary>
    /// isOutput true means leaving through the current line's end and landing measured from the new
    /// line's start; false means leaving through the start and landing measured from the new line's
    /// end.
    /// </summary>
    public static void Transfer(GameObject objectOnLine, GameObject newLineObject, bool isOutput)
    {
        var objOnLine = objectOnLine.GetComponent<ObjectOnLine>();
        var physicsBody = objectOnLine.GetComponent<PhysicsBody1D>();
        var pos = objectOnLine.GetComponent<Position1D>();
        var transfer = objectOnLine.GetComponent<LineGraphGroupTransfer>();

        var curPosition = physicsBody.position;
        float newPosition;
        if(isOutput)
        {
            var lineLength = objOnLine.lineObject.GetComponent<World1DExtents>().range.GetLength();

            // e.g. old length 20 and position 22 give 2, an early hand-over at 17 gives -3, and
            // nothing lands further than transitionRange.max before the start.
            newPosition = curPosition - lineLength;
            newPosition = math.max(-transfer.transitionRange.max, newPosition);
        }
        else
        {
            var lineLength = newLineObject.GetComponent<World1DExtents>().range.GetLength();

            // e.g. new length 30 and position -2 give 28, capped at transitionRange.max past the
            // new length.
            newPosition = curPosition + lineLength;
            newPosition = math.min(lineLength + transfer.transitionRange.max, newPosition);
        }
        var positionDiff = newPosition - curPosition;

        // The same offset goes to position, lastPosition and Position1D, so their differences
        // survive the jump.
        physicsBody.position += positionDiff;
        physicsBody.lastPosition += positionDiff;
        pos.position += positionDiff;

        // Reassigned last because the isOutput branch measures the old line through
        // objOnLine.lineObject.
        objOnLine.lineObject = newLineObject;
    }
}
