// Stand-in for the Unity engine: the live instances of one kind of engine object, as the engine tracks them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    sealed class Registry<T> where T : Object
    {
        readonly List<T> items = new List<T>();

        public void Add(T item) { lock (items) items.Add(item); }

        // Those not destroyed that pass the test; the destroyed are forgotten.
        public T[] Live(Func<T, bool> keep)
        {
            lock (items)
            {
                items.RemoveAll(i => i == null);
                return items.Where(keep).ToArray();
            }
        }
    }
}
