/*
 * Pulls each group member toward the group's transform position. The force is zero inside the
 * group radius and ramps up to forceToTargetCenterMultiplier across forceFadeDistance beyond it.
 * Null members and members that are targeting a position or velocity are skipped.
 */
using UnityEngine;

public class CircleGroupShapeSystem_PhysicsUpdate : SimpleSystem<CircleGroupShape>
{
    protected override void OnUpdateInstance(CircleGroupShape obj)
    {
        CharacterGroup group = obj.GetComponent<CharacterGroup>();
        DebugOutput debugOutput = obj.GetComponent<DebugOutput>();
        Radius radius = obj.GetComponent<Radius>();

        for (int i = 0; i < group.groupObjects.Count; i++)
        {
            Character ch = group.groupObjects[i];
            if (ch == null)
                continue;
            if (GroupShapeUtils.IsShapePhysicsBlocked(ch))
                continue;

            Vector2 delta = (Vector2)group.transform.position - ch.physicsPosition;

            float dist = delta.magnitude;
            // A character exactly at the center gets a zero direction instead of a division by
            // zero.
            Vector2 dir = dist > 0 ? delta / dist : Vector2.zero;

            // Example: radius 2, fade 0.5, distance 2.25 gives norm 0.5, so half the maximum
            // force. Any distance at or beyond 2.5 gives the full force.
            float norm = Mathf.InverseLerp(radius.value, radius.value + obj.forceFadeDistance, dist);
            Vector2 force = dir * Mathf.Lerp(0, obj.forceToTargetCenterMultiplier, norm);
            CharacterPhysicsRigidbodyStateUtils.AddForce(ch.physicsRigidbodyState, force);

            if (debugOutput)
            {
                // The arrow is drawn at a tenth of the force so it stays readable.
                DebugExtension.DebugArrow2D(ch.physicsPosition, force * 0.1f, Color.blue, 0.4f, PhysicsTime.dt);
            }
        }
    }
}
