/*
 * Helpers that walk any IList by index: the predicate queries stop at the first decisive item or
 * count the matches, and the rest reorder or resize the list in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class IListExtensions
{
    public static bool Any<T>(this IList<T> group, Func<T, bool> predicate) where T : class
    {
        for (int i = 0; i < group.Count; i++)
        {
            if (predicate(group[i]))
            {
                return true;
            }
        }

        return false;
    }
    
    public static bool All<T>(this IList<T> group, Func<T, bool> predicate) where T : class
    {
        for (int i = 0; i < group.Count; i++)
        {
            if (predicate(group[i]) == false)
            {
                return false;
            }
        }

        return true;
    }
    
    public static int TrueCount<T>(this IList<T> group, Func<T, bool> predicate) where T : class
    {
        int count = 0;
        for (int i = 0; i < group.Count; i++)
        {
            if (predicate(group[i]))
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Shared buffer for GetRandom, cleared after each pick so it holds nothing between calls.
    /// </summary>
    static List<object> tempList = new List<object>();
    public static T GetRandom<T>(this IList<T> group, Func<T, bool> predicate) where T : class
    {
        for (int i = 0; i < group.Count; i++)
        {
            if (predicate(group[i]))
            {
                tempList.Add(group[i]);
            }
        }
        
        // An empty buffer yields default, so GetRandom returns null when no item matches.
        object random = tempList.GetRandomItem();
        tempList.Clear();
        
        return (T)random;
    }
    
    public static void Resize<T>(this IList<T> list, int size)
    {
        // Shrinks by removing from the end and grows by appending default, so the first min(Count,
        // size) items keep their places.
        while (list.Count > size)
        {
            list.RemoveAt(list.Count - 1);
        }
        while (list.Count < size)
        {
            list.Add(default);
        }
    }

    public static void RemoveBySwap<T>(this IList<T> list, int index)
    {
        // Removal without shifting: the last item overwrites the removed one, then the tail is
        // dropped, so [a,b,c,d] at index 1 gives [a,d,c].
        list[index] = list[list.Count-1];
        list.RemoveAt(list.Count-1);
    }

    public static void RemoveBySwap<T>(this IList<T> list, T item)
    {
        int index = list.IndexOf(item);
        list.RemoveBySwap(index);
    }

    public static void AddRangeNonAlloc<T>(this IList<T> list, IList<T> otherList)
    {
        for (int i = 0; i < otherList.Count; i++)
        {
            list.Add(otherList[i]);
        }
    }

    private static System.Random rng = new System.Random();
    public static void Shuffle<T>(this IList<T> list)
    {
        // Fisher–Yates: each pass swaps the item at n with a random one from 0..n, so every
        // position is filled once from the prefix that has not been placed yet.
        int n = list.Count;
        while(n > 1)
        {
            n--;
            int k = rng.Next(n+1);
            T item1 = list[k];
            T item2 = list[n];
            list[k] = default(T);
            list[n] = default(T);
            list[k] = item2;
            list[n] = item1;
        }
    }

    public static void Swap<T>(this IList<T> list, int index1, int index2)
    {
        T item1 = list[index1];
        T item2 = list[index2];
        list[index1] = item2;
        list[index2] = item1;
    }
}
