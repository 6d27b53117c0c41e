using System;
using System.Linq;
using UnityEngine.EventSystems;

namespace Handlers.Sandbox
{
    /// <summary>
    /// The cosmetic tab as the sandbox's settings panel drives it: its kind, whether it is on, and
    /// pressing it (again) from the gamepad.
    /// </summary>
    public partial class SandboxCosmeticTab
    {
        /// <summary>The kind of cosmetics the tab lists.</summary>
        public ECosmeticTab cosmeticTabType;

        private event EventHandler OnSelectionRepress;

        /// <summary>Whether the tab is the one on (its toggle).</summary>
        public bool isSelected
        {
            get => tabToggle != null && tabToggle.isOn;
            set
            {
                if (tabToggle != null)
                    tabToggle.isOn = value;
            }
        }

        /// <summary>The handler hears each press of the tab while it is already on.</summary>
        public void SubscribeToOnSelectionRepress(EventHandler handler) => OnSelectionRepress += handler;

        /// <summary>
        /// Presses the tab, as a click would: a tab not on is turned on (its selection raised), one
        /// already on is pressed again; select also makes it the selected object.
        /// </summary>
        public void HandleInputHere(bool select = true)
        {
            if (isSelected)
            {
                OnSelectionRepress?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                SetupToggles();
                isSelected = true;
            }

            if (select && tabToggle != null && EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(tabToggle.gameObject);
        }

        /// <summary>The kind of the tab before the given one (the kinds in their order, None left out, the first wrapping to the last).</summary>
        public static ECosmeticTab Previous(ECosmeticTab tab)
        {
            ECosmeticTab[] tabs = ((ECosmeticTab[])Enum.GetValues(typeof(ECosmeticTab))).Where(t => t != ECosmeticTab.None).ToArray();
            int index = Array.IndexOf(tabs, tab);
            return index == -1 ? tab : tabs[(index - 1 + tabs.Length) % tabs.Length];
        }
    }
}
