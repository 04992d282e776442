/*
 * Resizes and inserts into a NativeList in place, padding with default values.
 */
using Unity.Collections;

public static class NativeListUtils
{
    public static void Resize<T>(this NativeList<T> list, int size) where T : unmanaged
    {
        while (list.Length < size)
        {
            list.Add(default);
        }

        if (list.Length > size)
        {
            list.ResizeUninitialized(size);
        }
    }

    public static void Insert<T>(this NativeList<T> list, T item, int atPos) where T : unmanaged
    {
        // Growing by one and then shifting from the end keeps every item, so [a,b,c] with x at 1
        // becomes [a,x,b,c].
        list.Add(default);
        for (int i = list.Length - 1; i >= atPos+1; i--)
        {
            list[i] = list[i-1];
        }

        list[atPos] = item;
    }
}
