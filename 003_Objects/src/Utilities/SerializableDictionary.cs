/*
 * A dictionary that Unity can serialize by mirroring its entries into two parallel lists. Before
 * serialization, OnBeforeSerialize copies Keys and Values into _keys and _values. After
 * deserialization, OnAfterDeserialize rebuilds the entries by pairing the lists index by index, so
 * both lists must be the same length or it throws.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Utilities
{
    [System.Serializable]
    public partial class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
    {
        [SerializeField]
        protected List<TKey> _keys;

        [SerializeField]
        protected List<TValue> _values;

        /// <summary>The entries, read through the name the data classes use.</summary>
        public Dictionary<TKey, TValue> dictionary => this;

        #region Constructors
        public SerializableDictionary()
        {}

        public SerializableDictionary(IDictionary<TKey, TValue> _dictionary)
            : base(_dictionary)
        {}

        public SerializableDictionary(IEqualityComparer<TKey> _comparer)
            : base(_comparer)
        {}

        public SerializableDictionary(int _capacity)
            : base(_capacity)
        {}

        public SerializableDictionary(IDictionary<TKey, TValue> _dictionary, IEqualityComparer<TKey> _comparer)
            : base(_dictionary, _comparer)
        {}

        public SerializableDictionary(int _capacity, IEqualityComparer<TKey> _comparer)
            : base(_capacity, _comparer)
        {}
        #endregion

        #region Serialization
        public void OnBeforeSerialize()
        {
            // A Dictionary enumerates Keys and Values in matching order, so index i of both lists
            // forms one pair.
            _keys = new List<TKey>(Keys);
            _values = new List<TValue>(Values);
        }

        public void OnAfterDeserialize()
        {
            // Clearing first makes the lists replace the current entries rather than merge with
            // them.
            Clear();

            if(_keys.Count != _values.Count)
            {
                throw new System.Exception
                (
                    "The keys list doesn't match the values list.\n"+
                    "Are you trying to assign this dictionary manually?\n" +
                    $"{_keys.Count} Keys - {_values.Count} Values"
                );
            }

            for(int i = 0; i < _keys.Count; i++)
            {                
                // Dictionary.Add throws on a null key, so such pairs are dropped; a repeated key
                // still makes Add throw.
                if(_keys[i] != null)
                {
						Add(_keys[i], _values[i]);
                }
            }
        }
        #endregion
    }
}
