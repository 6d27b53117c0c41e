using System;
using System.Collections.Generic;
using System.Linq;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// A flag that is on while any of its blockers holds it: each blocker is a key (the object that
    /// set it) with whether it holds the flag now. Changed is raised when the flag turns on or off.
    /// </summary>
    public class BlockerFlag
    {
        private readonly Dictionary<object, bool> blockers = new Dictionary<object, bool>();

        public event Action<bool> Changed;

        /// <summary>Whether any blocker holds the flag.</summary>
        public bool Value => blockers.Values.Any(held => held);

        public static implicit operator bool(BlockerFlag flag) => flag != null && flag.Value;

        /// <summary>The key holds the flag (or, with held false, is kept without holding it).</summary>
        public void AddBlocker(object key, bool held = true) => Set(() => blockers[key] = held);

        /// <summary>The key holds the flag or lets it go.</summary>
        public void SetBlocker(object key, bool held)
        {
            if (held)
                AddBlocker(key);
            else
                RemoveBlocker(key);
        }

        public void RemoveBlocker(object key) => Set(() => blockers.Remove(key));

        private void Set(Action change)
        {
            bool before = Value;
            change();
            if (Value != before)
                Changed?.Invoke(Value);
        }
    }
}
