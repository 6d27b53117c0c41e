/*
 * Adds sandbox inner tabs to the outfit preset cosmetic tab; each inner tab pairs an index and a
 * category name with a toggle group and a button handler. SetInnerTabActive switches on the
 * matching inner tab's toggle and stores its index in currentInnerTab. OnTabOpened later reads
 * that index to pick the category to show, falling back to the first inner tab, and passes it to
 * SelectCosmetic. The properties expose the base tab's content parent, the sandbox toggle group
 * and the cosmetics group key.
 */
using System;
using System.Linq;
using Handlers.LobbyHandlers;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.Sandbox
{
    #nullable disable
    public partial class SandboxCosmeticTab : OutfitPresetCosmeticTab
    {
        [Header("Sandbox")]
        [SerializeField]
        private ToggleGroup toggleGroup;
        [SerializeField]
        private SandboxCosmeticInnerTab[] innerTabs;
        /// <summary>
        /// Starts at 0, so before any SetInnerTabActive call OnTabOpened looks for the inner tab
        /// whose innerTabIndex is 0.
        /// </summary>
        private int currentInnerTab;

        public GameObject MainTabContent
        {
            get => this.optimizedUIParent.gameObject;
        }

        public ToggleGroup ContentToggleGroup
        {
            get => this.toggleGroup;
        }

        public string CosmeticType
        {
            get => this.cosmeticsGroupKey;
        }

        public void OnTabOpened()
        {
            if (this.innerTabs == null || !innerTabs.Any())
                return;
            SandboxCosmeticInnerTab tabToOpen = null;
            foreach (var tab in this.innerTabs)
            {
                if (tab.innerTabIndex == this.currentInnerTab)
                {
                    tabToOpen = tab;
                    break;
                }
            }

            // No inner tab carries the stored index (e.g. currentInnerTab 3 while the indices are
            // 0 to 2), so the first array entry is used.
            if (tabToOpen == null)
                tabToOpen = innerTabs.First();
            // The keyword combines the group key, the inner tab's category and whether its button
            // marks that category as new.
            UIGroupKeyword keywords = new (this.cosmeticsGroupKey, tabToOpen.categoryName, tabToOpen.buttonHandler.GetIsNewCategory());
            this.SelectCosmetic(keywords);
        }

        public void SetInnerTabActive(string categoryType)
        {
            if (this.innerTabs == null || !innerTabs.Any())
                return;
            foreach (var tab in this.innerTabs)
            {
                if (tab.categoryName == categoryType)
                {
                    // Only the first matching category is switched on; with no match nothing
                    // changes, and currentInnerTab keeps its old value.
                    tab.buttonHandler.GetComponent<Toggle>().isOn = true;
                    this.currentInnerTab = tab.innerTabIndex;
                    return;
                }
            }
        }

        [Serializable]
        public class SandboxCosmeticInnerTab
        {
            public int innerTabIndex;
            public string categoryName;
            public ToggleGroup toggleGroup;
            public MainUIButtonHandler buttonHandler;
        }
    }
}
