/*
 * Keeps a fixed-length history of recent values with the newest at index 0, and valueCount tracks
 * how many slots hold real samples. Add shifts older values back and drops the oldest once the
 * array is full. The extension classes read only the first valueCount entries to average, sum,
 * format or measure them.
 */
using System;
using System.Text;
using UnityEngine;

[Serializable]
public class ValueHistory<T> where T : struct
{
    public int valueCount;
    public readonly T[] values;

    public ValueHistory(int count)
    {
        values = new T[count];
    }
}

public static class ValueHistoryUtils
{
    static StringBuilder sb;

    public static void Clear<T>(this ValueHistory<T> obj) where T : struct
    {
        obj.valueCount = 0;
    }

    public static T GetValue<T>(this ValueHistory<T> obj, int id) where T : struct
    {
        // Bounds come from valueCount, not the array length, so unfilled slots cannot be read.
        if (id > obj.valueCount-1 || id < 0)
        {
            throw new IndexOutOfRangeException();
        }
        
        return obj.values[id];
    }

    public static void Add<T>(this ValueHistory<T> obj, T value) where T : struct
    {
        // Shifting toward the end drops the value in the last slot, so a capacity of 3 after
        // adding 1, 2, 3, 4 holds [4,3,2].
        for (int i = obj.values.Length-1; i >= 1; i--)
        {
            obj.values[i] = obj.values[i-1];
        }
        obj.values[0] = value;

        if (obj.valueCount < obj.values.Length)
        {
            obj.valueCount++;
        }
    }

    public static float GetAvg(this ValueHistory<float> obj)
    {
        float result = 0;
        for (int i = 0; i < obj.valueCount; i++)
        {
            result += obj.values[i];
        }

        result /= obj.valueCount;

        return result;
    }

    public static string GetCommaSeperatedString<T>(this ValueHistory<T> obj, string format) where T : struct
    {
        // One static builder is reused across calls and cleared before each use.
        if(sb == null)
        {
            sb = new StringBuilder();
        }
        else
        {
            sb.Clear();
        }
        // Walks from oldest to newest, so the [4,3,2] history with format {0} gives "2, 3, 4".
        for (int i = obj.valueCount - 1; i >= 0; i--)
        {
            if (i < obj.valueCount - 1)
            {
                sb.Append(", ");
            }
            sb.Append(string.Format(format, obj.GetValue(i)));
        }

        return sb.ToString();
    }
}

public static class ValueHistoryUtils_Float
{
    public static float GetCumulative(this ValueHistory<float> obj, int maxCount = Int32.MaxValue)
    {
        // Sums only the newest maxCount samples, capped at valueCount.
        maxCount = Mathf.Min(obj.valueCount, maxCount);
        float result = 0;
        for (int i = 0; i < maxCount; i++)
        {
            result += obj.values[i];
        }

        return result;
    }
}

public static class ValueHistoryUtils_Vector2
{
    public static float GetMaxMagnitude(this ValueHistory<Vector2> obj, int maxCount = Int32.MaxValue)
    {
        maxCount = Mathf.Min(obj.valueCount, maxCount);
        float result = 0;
        for (int i = 0; i < maxCount; i++)
        {
            result = Mathf.Max(result, obj.values[i].magnitude);
        }

        return result;
    }

    public static Vector2 GetOffset(this ValueHistory<Vector2> obj, int maxCount = Int32.MaxValue)
    {
        if (obj.valueCount == 0)
        {
            return Vector2.zero;
        }

        // The oldest index is capped by maxCount, so maxCount 2 spans indices 0 to 2, and with
        // valueCount 5 the offset is values[0] minus values[2].
        int lastValueId = Mathf.Min(obj.valueCount-1, maxCount);
        Vector2 newest = obj.values[0];
        Vector2 oldest = obj.values[lastValueId];

        return newest - oldest;
    }
}
