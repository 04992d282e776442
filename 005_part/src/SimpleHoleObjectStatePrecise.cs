/*
 * Advances a character's hole state by testing a short segment through its head, aligned with its
 * upper-body angle, against two ellipses inscribed in the referenced hole's rectangle, one shrunk
 * and one grown. First three per-frame flags are derived: a single crossing below the center while
 * moving away from it, both ends above, and both ends below. The switch then moves the state
 * through Outside, ReadyForInside, Inside and InsideCompletely and back. The debug calls only draw
 * and do not affect the result.
 */
using System;
using UnityEngine;
using Unity.Mathematics;
using Unity.Collections;
using UnityEngine.Rendering;
using Debug = UnityEngine.Debug;

public class SimpleHoleObjectStatePrecise : AutoSystemData<SimpleHoleObjectStatePrecise>
{
    /// <summary>
    /// These flags are recomputed from scratch every update and hold only the latest frame's
    /// result.
    /// </summary>
    private bool completelyBelowHole;
    private bool completelyAboveHole;
    private bool isSingleOutCrossing;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach<SimpleHoleObjectStatePrecise,SimpleHoleObjectState,SimpleHoleReference,DiveCharacterRotationSpring,Transform>((obj, holeState, holeReference,rotationSpring, transform) =>
            {
                // The flags are reset first so that, with no hole referenced, all three stay
                // false. Outside and Inside then keep their state, ReadyForInside falls to Outside
                // and InsideCompletely falls to Inside.
                obj.isSingleOutCrossing = false;
                obj.completelyAboveHole = false;
                obj.completelyBelowHole = false;

                if(holeReference.holeObject!=null)
                {
                    var holeBounds = holeReference.holeObject.GetComponent<WorldRectangle>();
                    var holeRect = holeBounds.rect;
                    var center = holeRect.center;
                    // The ellipse fills the rectangle: a 4 by 2 hole gives radii (2,1), inner
                    // radii (1.4,0.4) and outer radii (2.6,1.6).
                    var radii = holeRect.size / 2;

                    var radiiInner = radii - new Vector2(.6f, 0.6f);
                    var radiiOuter = radii + new Vector2(.6f, 0.6f);

                    DebugExtension.DebugEllipse(center, Vector3.forward, Color.blue, radiiInner);
                    DebugExtension.DebugEllipse(center, Vector3.forward, Color.blue, radiiOuter);
                    
                    var headPos = (Vector2)transform.position;
                    var dir = (Vector2)mathutils.angleToVector(rotationSpring.upperBodySpring.state.position);
                    // The segment is 3 units long and centered on the head, so head (0,-0.2) with
                    // dir (0,1) gives the ends (0,-1.7) and (0,1.3).
                    var posStart =headPos-dir*1.5f;
                    var posEnd = headPos+dir*1.5f;

                    // Allocator.Temp memory lasts only for the current frame, and this list is
                    // disposed as soon as its count is taken.
                    NativeList<float2> intersections = new NativeList<float2>(Allocator.Temp);
                    
                    EllipseUtils.FindEllipseSegmentIntersections(holeRect.center,radiiInner, posStart, posEnd, intersections, EllipseUtils.LineIntersectionMode.Segment);
                    
                    NativeList<Vector2> bottomIntersections = new NativeList<Vector2>(2, Allocator.Temp);
                    for (int i = intersections.Length - 1; i >= 0; i--)
                    {
                        // Only crossings below the ellipse center count toward the single-crossing
                        // test.
                        if (intersections[i].y<center.y)
                        {
                            bottomIntersections.Add(intersections[i]);
                        }
                    }

                    int count = intersections.Length;
                    intersections.Dispose();
                        
                    Debug.DrawLine(posStart, posEnd, count>0? Color.red : Color.cyan);
                    for (int i = 0; i < bottomIntersections.Length; i++)
                    {
                        DebugExtension.DebugPoint(bottomIntersections[i],Color.green);   
                    }

                    // Exactly one crossing below the center is needed. The flag is set when the
                    // velocity has a positive component along the line from the center to that
                    // point, and zero or two such crossings leave it false.
                    if (bottomIntersections.Length==1)
                    {
                        var touchDir = bottomIntersections[0] - center;
                        var posDir=math.dot(obj.GetComponent<Rigidbody2D>().velocity, touchDir);
                        bool isUp= posDir > 0f;
                        obj.isSingleOutCrossing = isUp;
                    }
                    
                    {
                        bool startInside = EllipseUtils.IsInside(posStart, center, radiiInner);
                        bool endInside = EllipseUtils.IsInside(posEnd, center, radiiInner);
                        // Each end must be inside the inner ellipse or have y greater than the
                        // center.
                        bool startAbove = startInside|| posStart.y>center.y;
                        bool endAbove = endInside || posEnd.y > center.y;
                        obj.completelyAboveHole = startAbove && endAbove;
                    }
                    
                    {
                        bool startInside = EllipseUtils.IsInside(posStart, center, radiiOuter);
                        bool endInside = EllipseUtils.IsInside(posEnd, center, radiiOuter);
                        // Below needs each end outside the grown ellipse and under the center, so
                        // an end over the center, like (0,1.3) above, makes it false whatever the
                        // ellipse says.
                        bool startBelow = !startInside&& posStart.y<center.y;
                        bool endBelow = !endInside && posEnd.y < center.y;
                        obj.completelyBelowHole = startBelow && endBelow;
                    }
                }

                switch (holeState.state)
                {
                    case SimpleHoleObjectState.State.Outside:
                        // Outside advances only once both ends count as above.
                        if (obj.completelyAboveHole)
                        {
                            holeState.state = SimpleHoleObjectState.State.ReadyForInside;
                        }
                        break;
                    case SimpleHoleObjectState.State.ReadyForInside:
                        // In ReadyForInside a single crossing takes priority over falling back to
                        // Outside.
                        if (obj.isSingleOutCrossing)
                        {
                            holeState.state = SimpleHoleObjectState.State.Inside;
                        }
                        else if(!obj.completelyAboveHole)
                        {
                            holeState.state = SimpleHoleObjectState.State.Outside;
                        }
                        break;
                    case SimpleHoleObjectState.State.Inside:
                        // Below is checked before above, and if neither holds the state stays
                        // Inside.
                        if (obj.completelyBelowHole)
                        {
                            holeState.state = SimpleHoleObjectState.State.InsideCompletely;
                        }
                        else if (obj.completelyAboveHole)
                        {
                            holeState.state = SimpleHoleObjectState.State.Outside;
                        }
                        break;
                    case SimpleHoleObjectState.State.InsideCompletely:
                        if (!obj.completelyBelowHole)
                        {
                            holeState.state = SimpleHoleObjectState.State.Inside;
                        }
                        break;
                    default:
                        // Reached only for a value outside the four defined states.
                        throw new ArgumentOutOfRangeException();
                }
            });
        }
    }
}
