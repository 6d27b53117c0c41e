using System.Collections.Generic;
using UI.Settings;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace Interactive
{
    public static partial class SelectableSelector
    {
        /// <summary>The action that toggles the selection's action mode, and how the list scrolls, of the list navigated last.</summary>
        public static InputAction CurrentToggleAction { get; private set; }
        public static ScrollRectConfigInfo CurrentScrollConfig { get; private set; }

        /// <summary>
        /// The list is navigated from top to bottom: each active item leads down to the next and up
        /// to the one before (the ends wrap), with the list's toggle action and scroll settings.
        /// </summary>
        public static void AutomaticNavigation(List<Selectable> items, InputAction toggleActionMode, ScrollRectConfigInfo scrollConfig)
        {
            CurrentToggleAction = toggleActionMode;
            CurrentScrollConfig = scrollConfig;
            List<Selectable> active = items.FindAll(item => item != null && item.gameObject.activeInHierarchy);
            for (int i = 0; i < active.Count; i++)
                active[i].navigation = new Navigation
                {
                    mode = Navigation.Mode.Explicit,
                    selectOnUp = active[(i - 1 + active.Count) % active.Count],
                    selectOnDown = active[(i + 1) % active.Count]
                };
        }
    }
}
