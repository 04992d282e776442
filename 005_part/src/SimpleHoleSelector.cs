/*
 * Picks a hole for each character within viewRadius. It keeps SimpleHoleReference and the hole's
 * diveCharactersInside list in step by removing the character from the old hole's list before
 * adding it to the new one's.
 */
using UnityEngine;

public class SimpleHoleSelector : AutoSystemData<SimpleHoleSelector>
{
    public LayerMask layerMask;
    public float viewRadius = 8f;

    /// <summary>
    /// Shared by all instances, so OverlapCircleNonAlloc reports at most 128 hits per query.
    /// </summary>
    private static Collider2D[] results=new Collider2D[128];

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach<SimpleHoleSelector, SimpleHoleReference, Transform>((obj, holeReference, transform) =>
            {
                GameObject holeObject = holeReference.holeObject;
                // A search happens only while no hole is held, and the first hit with
                // SimpleHoleContents on itself or a parent is taken, not the closest.
                if (holeObject == null)
                {
                    int count = Physics2D.OverlapCircleNonAlloc(transform.position, obj.viewRadius, results,
                        (int)obj.layerMask);
                    for (int i = 0; i < count; i++)
                    {
                        SimpleHoleContents hole = results[i].GetComponentInParent<SimpleHoleContents>();
                        if (hole)
                        {
                            holeObject = hole.gameObject;
                            break;
                        }
                    }
                }
                // Distance is measured between transform positions while the overlap uses collider
                // shapes, so a hole found this frame is dropped at once if its position lies
                // beyond viewRadius.
                if (holeObject && Vector2.Distance(holeObject.transform.position, transform.position) > obj.viewRadius)
                {
                    holeObject = null;
                }
                // The lists are touched only when the chosen hole changes.
                if (holeObject != holeReference.holeObject)
                {
                    if (holeReference.holeObject)
                    {
                        holeReference.holeObject.GetComponent<SimpleHoleContents>().diveCharactersInside.Remove(obj.gameObject);
                    }

                    holeReference.holeObject = holeObject;
                    
                    if (holeObject)
                    {
                        holeReference.holeObject.GetComponent<SimpleHoleContents>().diveCharactersInside.Add(obj.gameObject);
                    }
                }
            });
        }
    }
}
