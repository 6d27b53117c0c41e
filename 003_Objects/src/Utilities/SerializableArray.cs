/*
 * Wraps an array in a serializable struct so Unity can store it as a field.
 */
using System;
using UnityEngine;

namespace Utilities
{
    [Serializable]
    public struct SerializableArray<T>
    {
        public T[] values;

        public SerializableArray(T[] values)
        {
            this.values = values;
        }        
    }
}
