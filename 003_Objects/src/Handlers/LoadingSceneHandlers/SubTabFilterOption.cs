using System;
using System.Collections.Generic;
using System.Linq;

namespace Handlers.LoadingSceneHandlers
{
    /// <summary>
    /// A sub-tab's applied colour and event filters (the keys), and the option handlers the panel
    /// shows for them.
    /// </summary>
    [Serializable]
    public class SubTabFilterOption
    {
        public List<string> colorOptions = new List<string>();
        public List<string> eventOptions = new List<string>();
        public FilterOptionContainer containerColorOptions = new FilterOptionContainer();
        public FilterOptionContainer containerEventOptions = new FilterOptionContainer();

        public void UpdateColorOptions(string[] keys) => colorOptions = keys.ToList();

        public void UpdateEventOptions(string[] keys) => eventOptions = keys.ToList();

        public void Clear()
        {
            colorOptions.Clear();
            eventOptions.Clear();
        }

        /// <summary>Whether the options switched on in the panel differ from the applied ones.</summary>
        public bool IsDirty =>
            !containerColorOptions.list.Where(handler => handler != null && handler.toggle.isOn).Select(handler => handler.nameKey).SequenceEqual(colorOptions) ||
            !containerEventOptions.list.Where(handler => handler != null && handler.toggle.isOn).Select(handler => handler.nameKey).SequenceEqual(eventOptions);
    }
}
