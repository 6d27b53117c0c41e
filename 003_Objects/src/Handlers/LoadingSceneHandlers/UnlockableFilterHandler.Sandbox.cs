using System;
using System.Linq;

namespace Handlers.LoadingSceneHandlers
{
    /// <summary>
    /// The filter panel as the sandbox's cosmetic grid uses it: the rarity groups it shows, and
    /// the panel opened, closed and reset for a tab.
    /// </summary>
    public partial class UnlockableFilterHandler
    {
        /// <summary>Whether each rarity group (by UnlockableCategory) shows.</summary>
        public bool[] selectedCategory = Enumerable.Repeat(true, Enum.GetValues(typeof(UnlockableCategory)).Length).ToArray();

        /// <summary>The cosmetic tab (by number) whose filters the panel shows.</summary>
        public int shownTab;

        /// <summary>Readies the panel for the sandbox: its categories are the rarity groups, all shown.</summary>
        public void Init()
        {
            CategoryFilters ??= Enum.GetNames(typeof(UnlockableCategory));
            Initialize();
        }

        public bool AreAllFiltersSelected() => selectedCategory.All(selected => selected);

        /// <summary>Opens the panel when it is closed, closes it when it is open.</summary>
        public void ToggleFilterPanel()
        {
            if (IsOpen())
            {
                ClosePanel();
                return;
            }
            gameObject.SetActive(true);
            Initialize();
        }

        /// <summary>The panel shows the filters of the tab (by number), reset: every group shows.</summary>
        public void OnClick(int tab)
        {
            shownTab = tab;
            for (int i = 0; i < selectedCategory.Length; i++)
                selectedCategory[i] = true;
        }
    }
}
