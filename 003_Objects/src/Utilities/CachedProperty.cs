using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// A value that tells its listeners when it changes to a different value.
    /// </summary>
    public class CachedProperty<T>
    {
        private T value;
        private event Action<T> changed;

        public CachedProperty(T value = default)
        {
            this.value = value;
        }

        public T Value
        {
            get => value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value))
                    return;
                this.value = value;
                changed?.Invoke(value);
            }
        }

        /// <summary>Adds a listener to the changes; each change it gets is logged.</summary>
        public void AddDebugListener(Action<T> listener)
        {
            changed += newValue =>
            {
                Debug.Log($"[{nameof(CachedProperty<T>)}<{typeof(T).Name}>] changed to {newValue}");
                listener(newValue);
            };
        }
    }
}
