/*
 * Keeps items in a growable array with a separate count, trading element order for cheap removal:
 * RemoveAt moves the last item into the freed slot.
 */
using System;

public class FastList<T>
{
    public T this[int id] => objects[id];

    public int Count
    {
        get => count;
        set
        {
            count = value;
            
            if (objects.Length < count)
            {
                Array.Resize(ref objects, count);
            }
        }
    }

    private T[] objects;
    private int count;

    public FastList(int count)
    {
        objects = new T[count];
    }

    public void Add(T obj)
    {
        if (Count >= objects.Length)
        {
            // Capacity doubles when full, and Math.Max lifts a zero capacity to 1, so sizes run 0,
            // 1, 2, 4.
            Array.Resize(ref objects, Math.Max(Count*2, 1));
        }
        objects[Count] = obj;
        Count++;
    }
    
    public void Remove(T obj)
    {
        int id = Array.IndexOf(objects, obj);
        if(id == -1)
        {
            throw new IndexOutOfRangeException(string.Format("Can't remove '{0}', object is not found in list", obj));
        }
        RemoveAt(id);
    }
    
    public void RemoveAt(int id)
    {
        objects[id] = objects[Count-1];
        objects[Count-1] = default;
        Count--;
    }

    /// <summary>
    /// Only the count is reset, so earlier items stay referenced in the array until they are
    /// overwritten.
    /// </summary>
    public void ClearWithoutCleanup()
    {
        Count = 0;
    }
}
