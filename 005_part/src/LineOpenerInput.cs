/*
 * Lets pointer input push the line opener's 1D body along its line until the output opens. For
 * each MouseDown event on the target line, the body's velocity is blended toward the input's
 * velocity along the line tangent. The blend factor comes from the input's distance to the line.
 * It drops to zero more than maxInputDistForward ahead of the body and fades over inputFadeBack
 * behind it.
 */
using UnityEngine;
using Unity.Mathematics;
using Debug = UnityEngine.Debug;
using static Unity.Mathematics.math;

public class LineOpenerInput : AutoSystemData<LineOpenerInput>
{
    public float maxInputDistForward = 10;
    public float inputFadeBack = 10;
    public FloatRange normalDistanceFromLineRange = new FloatRange(5, 3);

    public class Sys : SimpleSystem<LineOpenerInput>
    {
        protected override void OnUpdateInstance(LineOpenerInput obj)
        {
            var opener = obj.GetComponent<LineOpener>();

            if (!opener.targetLineObject)
            {
                return;
            }

            var physicsBody = obj.GetComponent<PhysicsBody1D>();

            var input = opener.targetLineObject.GetComponent<InputEventCollection>();
            var positions = opener.targetLineObject.GetComponent<LinePositions>();
            var tangents = opener.targetLineObject.GetComponent<LineTangents>();
            var lengths = opener.targetLineObject.GetComponent<LineLength>();
            var openState = opener.targetLineObject.GetComponent<ChannelOpenState>();

            // Once the output is open, input no longer moves the body.
            if (openState.isOutputOpen)
            {
                return;
            }

            for(int i = 0; i < input.events.Count; i++)
            {
                var e = input.events[i];
                var inputHandle = e.inputHandleObject.GetComponent<InputHandlePositionState>();
                if(e.type == InputEventType.MouseDown)
                {
                    var lineLerpData = LinePositionsUtils.GetClosestPointLerpData(positions, inputHandle.position);
                    var lerpedLineLength = LineLerpUtils.Lerp(lengths.lengthsAlongLine, lineLerpData);
                    var tangent = (Vector3)LineLerpUtils.Slerp(tangents.tangents, lineLerpData);
                    var posOnLine = (float3)LineLerpUtils.LerpUnclamped(positions.positions, lineLerpData);

                    var dist = Vector2.Distance(posOnLine.xy, inputHandle.position);

                    var normalDistanceFactor = FloatRangeUtils.GetNormalizedInRange(obj.normalDistanceFromLineRange, dist);

                    // Positive when the input lies ahead of the body along the line.
                    var distFromCharacter = lerpedLineLength - physicsBody.position;

                    if(distFromCharacter > obj.maxInputDistForward)
                    {
                        normalDistanceFactor *= 0;
                    }

                    if(distFromCharacter < 0)
                    {
                        // Example: inputFadeBack 10 and input 4 behind gives unlerp(10, 0, 4) =
                        // 0.6; 10 or more behind gives 0.
                        normalDistanceFactor *= saturate(unlerp(obj.inputFadeBack, 0, abs(distFromCharacter)));
                    }

                    var velocity = dot(inputHandle.velocity, tangent);

                    // A factor of 1 sets the velocity outright; 0 leaves it unchanged.
                    physicsBody.velocity = lerp(physicsBody.velocity, velocity, normalDistanceFactor);
                }
            }


        }
    }
}
