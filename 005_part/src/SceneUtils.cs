/*
 * Replaces a caller's list contents with every T that Resources.FindObjectsOfTypeAll returns,
 * inactive objects included.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SceneUtils
{
    public static void FindAllObjects<T>(List<T> results) where T : Component
    {
        var allObjects = Resources.FindObjectsOfTypeAll<T>();

        results.Clear();
        results.AddRangeNonAlloc(allObjects);
    }
}
