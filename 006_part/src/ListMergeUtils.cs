/*
 * Compares lists of Unity objects by sorting them on instance ID. One method then drops adjacent
 * duplicates, and the other walks two sorted lists side by side to find which items were added and
 * which were removed. Both methods sort the caller's input lists in place and clear the output
 * lists first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ListMergeUtils<T> where T : UnityEngine.Object
{
    private static InstanceIdComparer comparer = new InstanceIdComparer();
    private class InstanceIdComparer : IComparer<T>
    {
        public int Compare(T x, T y)
        {
            return x.GetInstanceID().CompareTo(y.GetInstanceID());
        }
    }

    public static void KeepUniqueItems(List<T> inList, List<T> outList)
    {
        outList.Clear();
                
        // Sorting places equal objects next to each other, so comparing with the previous item is
        // enough to skip every duplicate.
        inList.Sort(comparer);
        T lastAdded = default(T);
        
        for (int i = 0; i < inList.Count; i++)
        {
            T itemInInList = inList[i];
            if (object.Equals(itemInInList, lastAdded) == false)
            {
                outList.Add(itemInInList);
            }
            
            lastAdded = itemInInList;
        }
    }

    public static void ExtractAddedAndRemoved(List<T> newList, List<T> oldList, List<T> addedList, List<T> removedList)
    {
        int oldListId = 0;
        int newListId = 0;

        newList.Sort(comparer);
        oldList.Sort(comparer);
        addedList.Clear();
        removedList.Clear();
        
        // Merge walk: each step advances the list holding the lower instance ID, so new [1,3] and
        // old [2,3] give 1 added, 2 removed and 3 matched.
        while (true)
        {
            // Past the end a list yields null, which marks it as exhausted.
            T newItem = newListId < newList.Count ? newList[newListId] : default(T);
            T oldItem = oldListId < oldList.Count ? oldList[oldListId] : default(T);

            //nothing left
            if (object.ReferenceEquals(newItem, null) && object.ReferenceEquals(oldItem, null))
            {
                break;
            }
            //both items are present
            if (object.Equals(newItem, oldItem))
            {
                oldListId++;
                newListId++;
                continue;
            }
            if (object.ReferenceEquals(newItem, null))
            {
                //there are no more new items left, so any item not processes is a removed one
                removedList.Add(oldItem);
                oldListId++;
                continue;
            }
            if (object.ReferenceEquals(oldItem, null))
            {
                // there are no more old items left, so any item not processes is a new one
                addedList.Add(newItem);
                newListId++;
                continue;
            }

            // ---------- from here we have two existing items, just mismatched ---------
            
            if (newItem.GetInstanceID() < oldItem.GetInstanceID())
            {
                addedList.Add(newItem);
                newListId++;
                continue;
            }
            
            removedList.Add(oldItem);
            oldListId++;
        }
    }
}
