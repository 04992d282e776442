/*
 * Advances a ragdoll-style object's hole state from its own WorldRectangle bounds compared with
 * the referenced hole's rectangle, using a horizontal range test and a height test instead of the
 * segment and ellipse tests of SimpleHoleObjectStatePrecise.
 */
using System;
using UnityEngine;

public class SimpleHoleObjectStateRagdoll : AutoSystemData<SimpleHoleObjectStateRagdoll>
{
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach<SimpleHoleObjectStateRagdoll,SimpleHoleObjectState,SimpleHoleReference,WorldRectangle,Transform>((obj, holeState, holeReference,bounds, transform) =>
            {
                Rect bb = bounds.rect;

                bool inX = false;
                bool aboveHoleCenter = false;
                
                // With no hole both tests stay false, so only Outside changes state.
                if(holeReference.holeObject!=null)
                {
                    Rect holeBounds = holeReference.holeObject.GetComponent<WorldRectangle>().rect;
                    var rangeCharacter = new FloatRange(bb.xMin, bb.xMax); 
                    var rangeHole = new FloatRange(holeBounds.xMin,holeBounds.xMax);
                    inX = FloatRangeUtils.IsInRange(rangeCharacter,rangeHole);
                    // The bounds' bottom is above the hole center in y, matching the Precise
                    // system's use of greater y.
                    aboveHoleCenter = bb.yMin >holeBounds.center.y;
                }

                switch (holeState.state)
                {
                    case SimpleHoleObjectState.State.Outside:
                        // Outside moves to ReadyForInside on the next update with no condition.
                        holeState.state = SimpleHoleObjectState.State.ReadyForInside;
                        break;
                    case SimpleHoleObjectState.State.ReadyForInside:
                        // Entering needs inX and bounds not over the center, so with the hole
                        // center at y 0, a bottom of -0.3 qualifies and a bottom of 0.3 does not.
                        if (inX && !aboveHoleCenter)
                        {
                            holeState.state = SimpleHoleObjectState.State.Inside;
                        }
                        break;
                    case SimpleHoleObjectState.State.Inside:
                    // This system never sets InsideCompletely itself. Both inside states return to
                    // ReadyForInside, not Outside, once the bottom rises over the center.
                    case SimpleHoleObjectState.State.InsideCompletely:
                        if (aboveHoleCenter)
                        {
                            holeState.state = SimpleHoleObjectState.State.ReadyForInside;
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            });
        }
    }
}
