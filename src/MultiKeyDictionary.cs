/*
 * Stores values under two keys as a dictionary of inner dictionaries, with a two-key ContainsKey
 * check.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>> // for external scripts
{
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            // Reading a missing outer key adds an empty inner dictionary, so even a lookup grows
            // the map.
            if (!ContainsKey(key)) Add(key, new Dictionary<T2, T3>());
            TryGetValue(key, out Dictionary<T2, T3> val);
            return val;
        }
    }
    public bool ContainsKey(T1 key1, T2 key2)
    {
        TryGetValue(key1, out Dictionary<T2, T3> val);
        // A missing outer key leaves val null, so return false.
        if (val == null) return false;
        return val.ContainsKey(key2);
    }
}
