using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public static class UnityListExtensions
{
    //https://forum.unity.com/threads/c-script-to-pick-a-random-item-from-list.496553/
    public static T GetRandomItem<T>(this IList<T> list)
    {
        if (list.Count == 0)
        {
            return default;
        }
        return list[Random.Range(0, list.Count)];
    }
    
    public static T GetRandomItemExclude<T>(this IList<T> list, T excludedItem) where T : class
    {
        if (excludedItem == null)//no excluded item - just redirect
        {
            return list.GetRandomItem();
        }
        if (list.Count == 0)
        {
            return default;
        }

        // Integer Range excludes the max, so the last index is never rolled directly; it serves
        // only as the fallback.
        var result = Random.Range(0, list.Count - 1);
        if (list[result].Equals(excludedItem)) //Random == excluded item, so we change id to very last in the list
        {
            result = list.Count - 1;
        }

        // Fallback reached when the rolled item and then the last item both equal the excluded
        // one.
        if (list[result] == excludedItem) //even the last item is the excluded one - return null
        {
            return default;
        }

        return list[result];
    }
}
