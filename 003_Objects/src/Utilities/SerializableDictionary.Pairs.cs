using System.Collections.Generic;
using System.Linq;

namespace Utilities
{
    public partial class SerializableDictionary<TKey, TValue>
    {
        /// <summary>The entries as key and value pairs, in the dictionary's order.</summary>
        public IEnumerable<SerializableKeyValuePair<TKey, TValue>> Pairs => this.Select(_entry => new SerializableKeyValuePair<TKey, TValue>(_entry.Key, _entry.Value));
    }

    /// <summary>One key and value of a serializable dictionary.</summary>
    [System.Serializable]
    public struct SerializableKeyValuePair<TKey, TValue>
    {
        public TKey Key;
        public TValue Value;

        public SerializableKeyValuePair(TKey _key, TValue _value)
        {
            Key = _key;
            Value = _value;
        }
    }
}
