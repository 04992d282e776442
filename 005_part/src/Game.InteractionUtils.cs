/*
 * Finds objects near a point with a 2D circle overlap, maps each hit to a component of the
 * requested type, drops the caller's own object and filtered entries, and returns the rest nearest
 * first. The overlap buffer and the comparer are shared static state. A convert or filter callback
 * that calls this method again overwrites them mid-loop. A query returns at most 512 colliders.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class InteractionUtils
{
    private class ComponentDistanceComparer : IComparer<Component>
    {
        public Vector2 pos;
        public int Compare(Component c1, Component c2)
        {
            // Equal entries compare as 0, and nulls sort after real components; this includes
            // results that are not Components, since they reach here as null.
            if (object.Equals(c1, c2)) return 0;

            if (object.Equals(c1, null)) return 1;
            if (object.Equals(c2, null)) return -1;

            var offset1 = (Vector2)c1.gameObject.transform.position - pos;
            var offset2 = (Vector2)c2.gameObject.transform.position - pos;

            // Comparing squared distances gives the same order without a square root.
            return offset1.sqrMagnitude.CompareTo(offset2.sqrMagnitude);
        }
    }

    #region Utils

    private static Collider2D[] overlapColliders = new Collider2D[512];
    private static ComponentDistanceComparer comparer = new ComponentDistanceComparer();

    public static bool debug = false;

    public static void GetClosestObjectsSortedByDistance<T_GETCOMPONENT, T_OUT>(Vector2 pos, GameObject sourceObj, float searchRadius, Func<T_GETCOMPONENT, T_OUT> convert, List<T_OUT> results, Func<T_OUT, bool> filter = null, int maxObjectCount = -1, int layerMask = -1)
        where T_GETCOMPONENT : class
        where T_OUT : class
    {
        results.Clear();
        
        if (searchRadius < Mathf.Epsilon)
        {
            return;
        }
        
        int numCollidersHit = Physics2D.OverlapCircleNonAlloc(pos, searchRadius, overlapColliders, layerMask);
        // Without a converter, the found component is cast to T_OUT; a failed cast gives null, and
        // that hit is skipped.
        convert ??= (getcomponent) => getcomponent as T_OUT;

        for (int i = 0; i < numCollidersHit; i++)
        {
            // prioritize the attached rigidbody
            Component attachedComponent = overlapColliders[i].attachedRigidbody;
            // The rigidbody is used when there is one, so the lookup starts from the body's
            // hierarchy. Several colliders on one body can add the same result more than once.
            if (attachedComponent == null)
                attachedComponent = overlapColliders[i];
            
            T_GETCOMPONENT getcomponent = attachedComponent.GetComponentInParent<T_GETCOMPONENT>();
            if (getcomponent == null) { continue; }
            
            T_OUT convertedOut = convert.Invoke(getcomponent);
            if (convertedOut == null) { continue; }
            
            var castedAsComponent = convertedOut as Component;
            // Only outputs that are Components can match sourceObj; outputs of other types are
            // never skipped as self.
            if (castedAsComponent?.gameObject == sourceObj)
            {
                if (debug)
                    Debug.Log($"[Interaction] Skipped self {convertedOut.GetHashCode()} ({convertedOut as Component})");
                
                continue;
            }
            
            // apply the filter if it exists
            if (filter != null && !filter.Invoke(convertedOut))
            {
                if (debug)
                    Debug.Log($"[Interaction] Skipped filter {convertedOut.GetHashCode()} ({convertedOut as Component})");
                
                continue;
            }
            
            results.Add(convertedOut);
        }

        comparer.pos = pos;
        results.Sort((x, y) => comparer.Compare(x as Component, y as Component));

        // A negative count keeps all results. Otherwise the list is trimmed from the end after
        // sorting, so 5 results with a maximum of 3 keep the nearest 3.
        if (maxObjectCount > -1)
        {
            while (results.Count > maxObjectCount)
            {
                results.RemoveAt(results.Count - 1);
            }
        }
    }

    #endregion
}
