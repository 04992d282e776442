/*
 * Ties a 1D body to the line it opens. Each update it marks the line's output open once the spring
 * has reached the sticky end, and disables the body's collider while that holds. It also sets the
 * line's width fade-in range from minDist ahead of the body back to the body. SetReferencesSys
 * points the body's ObjectOnLine at the same line.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;

public class LineOpener : AutoSystemData<LineOpener>
{
    public GameObject targetLineObject;

    public float minDist = 10;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((LineOpener obj, PhysicsBody1D physicsBody, SpringTargetToLastCharacter springState, PhysicsCollider1D collision1D) =>
            {
                // Skipped when the target line lacks either component.
                if(!obj.targetLineObject.GetMultiComponents(out LineWidthFadeIn lineWidthFadeIn, out ChannelOpenState openState))
                {
                    return;
                }

                openState.isOutputOpen = springState.stickyReached;
                collision1D.enabled = !springState.stickyReached;
                lineWidthFadeIn.enabled = true;

                lineWidthFadeIn.range.min = physicsBody.position + obj.minDist;
                lineWidthFadeIn.range.max = physicsBody.position;
            });
        }
    }

    /// <summary>
    /// Makes sure line character has reference to this object
    /// </summary>
    public class SetReferencesSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((LineOpener obj, ObjectOnLine objOnLine) =>
            {
                objOnLine.lineObject = obj.targetLineObject;
            });
        }
    }
}
