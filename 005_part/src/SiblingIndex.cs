/*
 * Resolves an object's sibling position, which lets objects be looked up or sorted by it. Under a
 * parent this is transform order, and for scene roots it is the number stored in a SiblingIndex
 * component.
 */
using System.Collections.Generic;
using UnityEngine;

public class SiblingIndex : AutoSystemData<SiblingIndex>
{
    public int siblingIndex;
}


internal static class SiblingIndexUtils
{
    /// <summary>
    /// Static buffer that is refilled on every root lookup, so it holds only the last call's roots.
    /// </summary>
    static List<GameObject> rootObjects=new List<GameObject>();

    public static GameObject GetSiblingWithId(GameObject obj, int siblingIndex)
    {
        // With a parent, the index is a direct child slot, and an index at or past childCount
        // returns null.
        if(obj.transform.parent!=null)
        {
            if (siblingIndex < obj.transform.parent.childCount)
            {
                return obj.transform.parent.GetChild(siblingIndex).gameObject;
            }

            return null;
        }

        {
            // Roots are matched through GetSiblingIndex, so only their SiblingIndex component
            // counts, and a query for -1 returns the first root that has none.
            var scene = obj.scene;
            scene.GetRootGameObjects(rootObjects);
            for (int i = 0; i < rootObjects.Count; i++)
            {
                GameObject rootObject = rootObjects[i];
                if (GetSiblingIndex(rootObject) == siblingIndex)
                {
                    return rootObject;
                }
            }
        }

        return null;
    }

    public static int GetSiblingIndex(GameObject obj)
    {
        if (obj.transform.parent)
        {
            return obj.transform.GetSiblingIndex();
        }
        else
        {
            SiblingIndex index= obj.GetComponent<SiblingIndex>();
            if (index)
            {
                return index.siblingIndex;
            }
        }

        // -1 marks a root that has no SiblingIndex component.
        return -1;
    }

    public static void SortBySiblingId<T>(List<T> objects)
        where T:Component
    {
        // Sorts ascending by index. List.Sort is unstable, so objects with equal indices, such as
        // several -1 roots, have no fixed order.
        objects.Sort((x, y) => { 
            return GetSiblingIndex(x.gameObject).CompareTo(GetSiblingIndex(y.gameObject)); });
    }
}
