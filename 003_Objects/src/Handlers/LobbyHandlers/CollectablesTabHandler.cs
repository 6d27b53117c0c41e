using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Utilities;

namespace Handlers.LobbyHandlers {
    /// <summary>
    /// One top-level collectables tab. It owns its sub-tabs, notification markers and options for
    /// purchases and empty sub-tabs.
    /// </summary>
    public partial class CollectablesTabHandler : MonoBehaviour {
        #region Variables

        [Header("Tab Info")]
        public string id;
        public int tabIndex;
        /// <summary>
        /// Sub-tabs keyed by string id. The ids passed to GetSubTab and IsSubTabActive look up this
        /// map.
        /// </summary>
        public SerializableDictionary<string, CustomizationTabHandler> subTabs;

        [Header("UI")]
        public Toggle toggle;
        public FullScreenTabUIButtonHandler buttonHandler;
        public GameObject[] notifications;
        public RectTransform subTabPanel;
        public CanvasGroup subTabPanelCV;

        [Header("Options")]
        public string[] validCurrencies;
        public bool disableCurrencyCheckBeforePurchase;
        /// <summary>
        /// When true, sub-tabs with nothing to show can be hidden.
        /// </summary>
        public bool hideEmptySubTabs;

        [Header("Element to enable")]
        [SerializeField] private GameObject[] objectsToActivate;

        #endregion

        #region Functions

        private void Awake() {

        }

        private void OnDestroy() {

        }

        private void OnValueChanged(bool value) {

        }

        /// <summary>
        /// A specificSubtab of "" names no sub-tab. Passing playSound as false keeps the switch
        /// silent, so a tab can be opened from code without a click sound.
        /// </summary>
        public void OnValueChanged(bool value, string specificSubtab = "", bool playSound = true) {

        }

        public void EnableTab(bool enable) {

        }

        /// <summary>
        /// Passing notify as false changes the toggle without announcing it.
        /// </summary>
        public void SetToggleActive(bool enable, bool notify = true) {

        }

        public bool IsActive() {
            return false;
        }

        public bool IsActiveInHierarchy() {
            return false;
        }

        public bool IsSubTabActive(string subTab, string innerTab) {
            return false;
        }

        public CustomizationTabHandler GetSubTab(string subTab) {
            return null;
        }

        public CustomizationTabHandler GetSubTabFromUnlockableType(string unlockableType) {
            return null;
        }

        public CustomizationTabHandler GetActiveSubTab() {
            return null;
        }

        private void ShowOrHideEmptySubtabs() {

        }

        /// <summary>
        /// The allUnlockables map is keyed by string and is passed in by the caller, so this tab
        /// does not keep its own copy of it.
        /// </summary>
        public void SetUnlockable(string tabId, string category, string unlockableId, Dictionary<string, BaseUnlockablePrefabHandler> allUnlockables) {
        }

        public void ClearScrollRects() {
        }

        public void SetNotificationsActive(bool enable) {

        }

        /// <summary>Makes this the open tab.</summary>
        public void Select() => SetToggleActive(true);

        /// <summary>Refills the tab's sub-tabs from the current collectables.</summary>
        public void SetCollectables() {
            ClearScrollRects();
            ShowOrHideEmptySubtabs();
        }
        #endregion
    }
}
