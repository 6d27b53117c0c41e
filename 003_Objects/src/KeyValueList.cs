using System;
using System.Collections.Generic;

/// <summary>
/// Pairs of a key and a value kept in order, where a key may come more than once until the
/// duplicates are combined; the indexer reads a key's (first) value.
/// </summary>
[Serializable]
public class KeyValueList<TKey, TValue> : List<KeyValuePair<TKey, TValue>>
{
    public TValue this[TKey key] => Find(pair => EqualityComparer<TKey>.Default.Equals(pair.Key, key)).Value;

    public void Add(TKey key, TValue value) => Add(new KeyValuePair<TKey, TValue>(key, value));

    /// <summary>Leaves one pair a key, its value the combination of the key's values, in first-seen order.</summary>
    public void CombineWhenDuplicate(Func<TValue, TValue, TValue> combine)
    {
        var combined = new List<KeyValuePair<TKey, TValue>>();
        foreach (KeyValuePair<TKey, TValue> pair in this)
        {
            int index = combined.FindIndex(other => EqualityComparer<TKey>.Default.Equals(other.Key, pair.Key));
            if (index < 0) combined.Add(pair);
            else combined[index] = new KeyValuePair<TKey, TValue>(pair.Key, combine(combined[index].Value, pair.Value));
        }
        Clear();
        AddRange(combined);
    }
}
