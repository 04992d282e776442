// Stand-in for the Unity engine (Unity.Collections.NativeSortExtension), written for this project.
using System;
using System.Collections.Generic;

namespace Unity.Collections
{
    /// <summary>
    /// Array.Sort is not stable, so elements that compare equal may end up in a different order
    /// from the one Unity's own sort leaves.
    /// </summary>
    public static class NativeSortExtension
    {
        sealed class ComparerAdapter<T, U> : IComparer<T> where U : IComparer<T>
        {
            internal U comp;
            public int Compare(T x, T y) => comp.Compare(x, y);
        }

        public static void Sort<T, U>(this NativeArray<T> array, U comp) where T : struct where U : IComparer<T>
        {
            array.CheckRead();
            Array.Sort(array.m_Buffer.data, array.m_Offset, array.m_Length, new ComparerAdapter<T, U> { comp = comp });
        }
    }
}
