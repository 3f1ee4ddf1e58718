using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A dictionary Unity can serialize: the entries live in two parallel lists, keys[i] maps to
/// values[i], filled by the editor. Lookups read the lists, so they always see what Unity (or a
/// clone of the object) put there. Derive a concrete [Serializable] class to use it as a field.
/// </summary>
[Serializable]
public class SerializableDictionary<TKey, TValue>
{
    [SerializeField]
    public List<TKey> keys = new List<TKey>();

    [SerializeField]
    public List<TValue> values = new List<TValue>();

    public int Count { get { return keys.Count; } }

    public List<TValue> Values { get { return values; } }

    public bool ContainsKey(TKey key)
    {
        return keys.IndexOf(key) >= 0;
    }

    /// <summary>
    /// Reading a missing key throws, like Dictionary; writing one adds it.
    /// </summary>
    public TValue this[TKey key]
    {
        get
        {
            int index = keys.IndexOf(key);
            if (index < 0)
            {
                throw new KeyNotFoundException(string.Format("[SerializableDictionary] key '{0}' not found", key));
            }
            return values[index];
        }
        set
        {
            int index = keys.IndexOf(key);
            if (index < 0)
            {
                keys.Add(key);
                values.Add(value);
            }
            else
            {
                values[index] = value;
            }
        }
    }
}
