/*
 * A lobby collectables tab that opens and closes through its toggle, or through OnValueChanged
 * called by a panel. Opening or closing switches the tab's extra objects and its sub-tab panel.
 * Opening also hides empty sub-tabs, picks one sub-tab, sets every sub-tab's toggle and then its
 * panel, and hides the tab's notification markers. Sub-tabs are kept in a dictionary keyed by
 * string. They are looked up by key first, then by their category name, then by an inner tab's
 * category name. SetUnlockable uses that lookup to move an unlockable's tile into the matching
 * sub-tab's content container.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Utilities;

namespace Handlers.LobbyHandlers {
    public partial class CollectablesTabHandler : MonoBehaviour {
        #region Variables

        [Header("Tab Info")]
        public string id;
        public int tabIndex;
        /// <summary>
        /// Keys are the strings that GetSubTab matches first, before any category-name lookup.
        /// </summary>
        public SerializableDictionary<string, CustomizationTabHandler> subTabs;

        [Header("UI")]
        public Toggle toggle;
        public FullScreenTabUIButtonHandler buttonHandler;
        /// <summary>
        /// Markers that are hidden once the tab is opened.
        /// </summary>
        public GameObject[] notifications;
        public RectTransform subTabPanel;
        public CanvasGroup subTabPanelCV;

        [Header("Options")]
        public string[] validCurrencies;
        public bool disableCurrencyCheckBeforePurchase;
        /// <summary>
        /// Read only by ShowOrHideEmptySubtabs; when it is off, sub-tab visibility stays as it was
        /// set in the scene.
        /// </summary>
        public bool hideEmptySubTabs;

        [Header("Element to enable")]
        [SerializeField] private GameObject[] objectsToActivate;

        #endregion

        #region Functions

        /// <summary>
        /// The listener stays for the object's lifetime, and OnDestroy removes the same delegate.
        /// </summary>
        private void Awake() {
            if (toggle != null)
                toggle.onValueChanged.AddListener(OnValueChanged);
        }

        private void OnDestroy() {
            if (toggle != null)
                toggle.onValueChanged.RemoveListener(OnValueChanged);
        }

        private void OnValueChanged(bool value) {
            // A change that comes from the toggle itself always plays the click sound and picks
            // the default sub-tab.
            OnValueChanged(value, "", true);
        }

        public void OnValueChanged(bool value, string specificSubtab = "", bool playSound = true) {
            // The tab shows its sub-tabs, the one asked for (else the first) active; its notifications are read. Called
            // by the panel as well as by its toggle, the tab's toggle follows.
            if (toggle != null && toggle.isOn != value)
                toggle.SetIsOnWithoutNotify(value);
            // The tab is enabled or disabled in both cases, but only opening goes on to sound,
            // sub-tab choice and notifications.
            EnableTab(value);
            if (!value)
                return;
            if (playSound)
                SoundManager.Ins.PlayOneShot(ESoundUI.Click, true);
            // Empty sub-tabs are deactivated before the choice below, which only considers active
            // ones, so a hidden sub-tab can't be picked by default.
            ShowOrHideEmptySubtabs();
            CustomizationTabHandler selected = !string.IsNullOrEmpty(specificSubtab) ? GetSubTab(specificSubtab) : null;
            // With no named match, the active sub-tab with the lowest subIndex wins; for example,
            // active subIndex 2 and 0 give 0. If none is active, selected is null and every
            // sub-tab is switched off.
            selected ??= subTabs.Values.Where(tab => tab.gameObject.activeSelf).OrderBy(tab => tab.subIndex).FirstOrDefault();
            // Every toggle is set before any sub-tab panel is switched.
            foreach (CustomizationTabHandler tab in subTabs.Values)
                tab.SetToggleActive(tab == selected, false);
            foreach (CustomizationTabHandler tab in subTabs.Values)
                tab.SetSubTabActive(tab == selected);
            // Opening the tab counts as seeing it, so its markers go off.
            SetNotificationsActive(false);
        }

        public void EnableTab(bool enable) {
            // A null array counts as empty and null entries are skipped.
            foreach (GameObject element in objectsToActivate ?? new GameObject[0])
                if (element != null)
                    element.SetActive(enable);
            if (subTabPanel != null)
                subTabPanel.gameObject.SetActive(enable);
            if (subTabPanelCV != null)
            {
                // Alpha, interactivity and raycast blocking change together, so a hidden panel
                // does not catch clicks.
                subTabPanelCV.alpha = enable ? 1f : 0f;
                subTabPanelCV.interactable = enable;
                subTabPanelCV.blocksRaycasts = enable;
            }
        }

        /// <summary>
        /// With notify, setting isOn fires the toggle listener, which runs the full OnValueChanged
        /// (sound, sub-tab choice). Without notify, only EnableTab runs.
        /// </summary>
        public void SetToggleActive(bool enable, bool notify = true) {
            if (toggle == null)
                return;
            if (notify)
                toggle.isOn = enable;
            else
            {
                toggle.SetIsOnWithoutNotify(enable);
                EnableTab(enable);
            }
        }

        /// <summary>
        /// A tab without a toggle never counts as active.
        /// </summary>
        public bool IsActive() {
            return toggle != null && toggle.isOn;
        }

        public bool IsActiveInHierarchy() {
            return gameObject.activeInHierarchy && IsActive();
        }

        /// <summary>
        /// A null or empty innerTab matches any category; an unknown sub-tab key gives false.
        /// </summary>
        public bool IsSubTabActive(string subTab, string innerTab) {
            CustomizationTabHandler tab = GetSubTab(subTab);
            return IsActive() && tab != null && tab.IsActive() && (string.IsNullOrEmpty(innerTab) || tab.GetCurrentCategoryName() == innerTab);
        }

        public CustomizationTabHandler GetSubTab(string subTab) {
            // A null key or a missing dictionary gives null instead of throwing.
            return subTab != null && subTabs != null && subTabs.TryGetValue(subTab, out CustomizationTabHandler tab) ? tab : null;
        }

        public CustomizationTabHandler GetSubTabFromUnlockableType(string unlockableType) {
            // The sub-tab of that key, else the one whose category (or an inner tab's) is the type.
            return GetSubTab(unlockableType) ?? subTabs?.Values.FirstOrDefault(tab => tab.categoryName == unlockableType ||
                (tab.innerTabs ?? new CustomizationInnerTab[0]).Any(inner => inner.categoryName == unlockableType));
        }

        public CustomizationTabHandler GetActiveSubTab() {
            // Returns the first sub-tab reporting itself active, in dictionary order, or null.
            return subTabs?.Values.FirstOrDefault(tab => tab.IsActive());
        }

        /// <summary>
        /// A sub-tab with zero handlers in its contents is deactivated, and one with any is
        /// reactivated.
        /// </summary>
        private void ShowOrHideEmptySubtabs() {
            if (!hideEmptySubTabs || subTabs == null)
                return;
            foreach (CustomizationTabHandler tab in subTabs.Values)
                tab.gameObject.SetActive(tab.GetHandlersInContents().Count > 0);
        }

        public void SetUnlockable(string tabId, string category, string unlockableId, Dictionary<string, BaseUnlockablePrefabHandler> allUnlockables) {
            // The unlockable's tile goes into its category's content in this tab (another tab's are not this one's).
            if (tabId != id || allUnlockables == null || !allUnlockables.TryGetValue(unlockableId, out BaseUnlockablePrefabHandler unlockable))
                return;
            // The category is matched through the key-then-category lookup, so a category that
            // belongs to an inner tab still finds its parent sub-tab.
            CustomizationTabHandler tab = GetSubTabFromUnlockableType(category);
            Transform container = tab != null ? tab.GetContentContainer(category) : null;
            if (container == null)
                return;
            // Passing false keeps the tile's local position, rotation and scale under the new
            // parent.
            unlockable.transform.SetParent(container, false);
            // The tile is initialized with this tab only after it has been placed.
            unlockable.Initialize(this);
        }

        public void ClearScrollRects() {
            if (subTabs == null)
                return;
            foreach (CustomizationTabHandler tab in subTabs.Values)
                tab.ClearScrollRect();
        }

        public void SetNotificationsActive(bool enable) {
            foreach (GameObject notification in notifications ?? new GameObject[0])
                if (notification != null)
                    notification.SetActive(enable);
        }

        /// <summary>Makes this the open tab.</summary>
        public void Select() => SetToggleActive(true);

        /// <summary>Refills the tab's sub-tabs from the current collectables.</summary>
        public void SetCollectables() {
            // Contents are cleared before the emptiness check, so hiding reflects what remains
            // after clearing.
            ClearScrollRects();
            ShowOrHideEmptySubtabs();
        }
        #endregion
    }
}
