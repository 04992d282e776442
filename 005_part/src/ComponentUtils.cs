/*
 * Fills a caller-owned list with an object's direct children in transform order, clearing it first
 * so no earlier contents remain.
 */
using System.Collections.Generic;
using UnityEngine;

internal static class ComponentUtils
{
    public static void GetChildren(GameObject obj, List<GameObject> children)
    {
        var transform = obj.transform;
        children.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);
            children.Add(child.gameObject);
        }
    }
}
