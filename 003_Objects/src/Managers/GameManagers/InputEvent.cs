/*
 * Provides plain and valued event lists whose listeners can be one-shot. Invoke walks a snapshot
 * copy, so listeners added or removed during a call take effect from the next Invoke.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace Managers.GameManagers
{
    /// <summary>An input's event: a listener may be added to run once (removed after its first call).</summary>
    public class InputEvent
    {
        private readonly List<(UnityAction action, bool once)> listeners = new List<(UnityAction, bool)>();

        public void AddListener(UnityAction action, bool once = false) => listeners.Add((action, once));

        /// <summary>
        /// Removes every entry for that delegate, one-shot or not, matching by delegate equality.
        /// </summary>
        public void RemoveListener(UnityAction action) => listeners.RemoveAll(l => l.action == action);

        public void Invoke()
        {
            foreach (var (action, once) in listeners.ToArray())
            {
                // A one-shot entry is removed before it runs, so it stays removed even if it
                // throws; with two identical one-shot entries, each run removes one.
                if (once) listeners.Remove((action, once));
                action();
            }
        }
    }

    /// <summary>An input's event with the input's value.</summary>
    public class InputEvent<T>
    {
        private readonly List<(UnityAction<T> action, bool once)> listeners = new List<(UnityAction<T>, bool)>();

        public void AddListener(UnityAction<T> action, bool once = false) => listeners.Add((action, once));

        public void RemoveListener(UnityAction<T> action) => listeners.RemoveAll(l => l.action == action);

        public void Invoke(T value)
        {
            foreach (var (action, once) in listeners.ToArray())
            {
                if (once) listeners.Remove((action, once));
                action(value);
            }
        }
    }
}
