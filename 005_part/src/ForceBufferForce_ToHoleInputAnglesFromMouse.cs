/*
 * Rebuilds the hole force's input angle list every update from the pointer input handles. The list
 * is cleared first, then one angle is added for each handle whose pointer is pressed, taken from
 * that handle's position around the world origin. With no pointer pressed the list stays empty, so
 * the hole force adds no push for that update.
 */
using Unity.Mathematics;
using UnityEngine;

/// <summary>
/// Auto-generated system data for ForceBufferForce_ToHoleInputAnglesFromMouse
/// </summary>
public class ForceBufferForce_ToHoleInputAnglesFromMouse : AutoSystemData<ForceBufferForce_ToHoleInputAnglesFromMouse>
{
    public class Sys : SimpleSystem<ForceBufferForce_ToHoleInputAnglesFromMouse>
    {
        protected override void OnUpdateInstance(ForceBufferForce_ToHoleInputAnglesFromMouse obj)
        {
            var forceBuffer = obj.gameObject.GetComponent<ForceBufferForce_ToHole>();

            forceBuffer.inputAngles.Clear();

            var inputManager = FirstInstance<InputManager>.Object;

            foreach (var item in inputManager.inputHandles)
            {
                var handle = item.Value;

                var handlePressedState = handle.GetComponent<InputHandlePressedState>();

                if (handlePressedState.IsPointerPressed)
                {
                    // The offset from the origin is the position itself. This system always
                    // measures angles around (0,0).
                    var dirToMouseCenter = ((Vector2)handle.GetComponent<InputHandlePositionState>().position - Vector2.zero);
                    var angle = mathutils.vectorToAngle(dirToMouseCenter);
                    forceBuffer.inputAngles.Add(angle);
                }
            }
        }
    }
}
