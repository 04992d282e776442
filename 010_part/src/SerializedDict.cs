/*
 * Lets Unity persist a Dictionary by copying it into parallel key and value lists before
 * serialization and rebuilding it from them afterward.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SerializedDict<T1,T2> : ISerializationCallbackReceiver
{
    [SerializeField] List<T1> keys = new List<T1>();
    [SerializeField] List<T2> values = new List<T2>();
    
    public Dictionary<T1,T2> dictionary = new Dictionary<T1,T2>();
    
    public void OnBeforeSerialize()
    {
        keys.Clear();
        values.Clear();
        foreach(var pair in dictionary)
        {
            keys.Add(pair.Key);
            values.Add(pair.Value);
        }
    }

    public void OnAfterDeserialize()
    {
        dictionary = new Dictionary<T1, T2>();
        // Lists of unequal length are paired only up to the shorter count, and a duplicate key
        // makes Add throw.
        int num = Mathf.Min(keys.Count, values.Count);

        for(var i=0; i<num; i++)
        {
            dictionary.Add(keys[i], values[i]);
        }
    }
}
