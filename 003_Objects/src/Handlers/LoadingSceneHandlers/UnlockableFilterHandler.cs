/*
 * Runs a filter panel that holds per-tab sets of colour and event option toggles and a fixed-size
 * array of category filter slots. Each physics step it finds the active tab and sub-tab from which
 * parent GameObjects are active, and shows only the option group for that sub-tab. ApplyFilter
 * copies the toggle states into each sub-tab's stored options, and ClearFilters or the reset
 * button puts everything back to defaults. CategoryFilters must be assigned and Initialize called
 * before the panel is enabled, because OnEnable restores the category toggles from the snapshot
 * that Initialize takes. The apply button raises OnFilterApplied for outside listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

using Utilities;

using Handlers.LobbyHandlers;
using GameAnalyticsSDK;


namespace Handlers.LoadingSceneHandlers
{
    public partial class UnlockableFilterHandler : MonoBehaviour
    {
        [Serializable]
        public class ColorOptionData
        {
            public string key;
            public string colorCode;
            public string fallback;

            public ColorOptionData(string key, string colorCode, string fallback)
            {
                this.key = key;
                this.colorCode = colorCode;
                this.fallback = fallback;
            }
        }

        [Serializable]
        public class EventOptionData
        {
            public string key;
            public string fallback;

            public EventOptionData(string key, string fallback)
            {
                this.key = key;
                this.fallback = fallback;
            }
        }

        /// <summary>
        /// Three independent string lists of selected keys. Each Handle method keeps its list free
        /// of duplicates, so one Remove is enough to drop a key.
        /// </summary>
        [Serializable]
        private class FilterOptions
        {
            public List<string> colorOptions;
            public List<string> eventOptions;
            public List<string> categoryOptions;

            public FilterOptions()
            {
                colorOptions = new List<string>();
                eventOptions = new List<string>();
                categoryOptions = new List<string>();
            }

            /// <summary>
            /// Builds new lists from the source, so later edits to the copy leave the original
            /// unchanged.
            /// </summary>
            public FilterOptions(FilterOptions copy)
            {
                colorOptions = new List<string>(copy.colorOptions);
                eventOptions = new List<string>(copy.eventOptions);
                categoryOptions = new List<string>(copy.categoryOptions);
            }

            /// <summary>
            /// Adding a key that is already present does nothing, and removing a missing key is a
            /// no-op, so the calls can be repeated.
            /// </summary>
            public void HandleColorOptions(string key, bool add)
            {
                if (add)
                {
                    if (!colorOptions.Contains(key))
                        colorOptions.Add(key);
                }
                else
                {
                    colorOptions.Remove(key);
                }
            }

            public void HandleEventOptions(string key, bool add)
            {
                if (add)
                {
                    if (!eventOptions.Contains(key))
                        eventOptions.Add(key);
                }
                else
                {
                    eventOptions.Remove(key);
                }
            }

            public void HandleCategoryOptions(string key, bool add)
            {
                if (add)
                {
                    if (!categoryOptions.Contains(key))
                        categoryOptions.Add(key);
                }
                else
                {
                    categoryOptions.Remove(key);
                }
            }

            /// <summary>
            /// SequenceEqual is order-sensitive, so ["red","blue"] against ["blue","red"] compares
            /// unequal even though the same keys are selected.
            /// </summary>
            public bool IsEqual(FilterOptions other)
            {
                return other != null
                    && colorOptions.SequenceEqual(other.colorOptions)
                    && eventOptions.SequenceEqual(other.eventOptions)
                    && categoryOptions.SequenceEqual(other.categoryOptions);
            }
        }

        [Header("Tab Options")]
        [SerializeField] private SerializableDictionary<string, UnlockableFilterTabOption> filterTabOptions;
        /// <summary>
        /// The tab and sub-tab that were last laid out. UpdateAllOptionsForTab compares against
        /// them to skip repeated work.
        /// </summary>
        private string lastTab;
        private string lastSubTab;
        [SerializeField] private bool isMainCosmeticPanel;

        [Header("UI")]
        [SerializeField] private Button applyButton;
        [SerializeField] private Button resetAllButton;
        public ModularUIButtonHandler applyModularButton;
        public ModularUIButtonHandler resetAllModularButton;
        [SerializeField] private Animator animator;

        [Header("Translations")]
        [SerializeField] private ModularUIButtonHandler[] buttonsNeedTranslating;

        [Header("Category Options")]
        public FilterOptionHandler[] categoryFilterOptions;
        /// <summary>
        /// Each slot holds one selected category key. Cleared slots are string.Empty or null, and
        /// both count as free.
        /// </summary>
        private string[] categoryFilters;
        /// <summary>
        /// Copy of categoryFilters taken in Initialize. OnEnable sets each category toggle on only
        /// if its key is in this copy.
        /// </summary>
        private List<string> categoryFiltersOnOpen;

        [Header("Gamepad")] 
        
        public GamepadNavHelper gamepadNavHelper;

        public string[] CategoryFilters { get => categoryFilters; set => categoryFilters = value; }

        public event Action OnFilterApplied;
        /// <summary>
        /// The lambda reads OnFilterApplied when it is clicked, so subscribers added after Awake
        /// still receive the click.
        /// </summary>
        private Action fia;

        #region Monobehaviour
        private void Awake()
        {
            fia = () => OnFilterApplied?.Invoke();
            applyModularButton.clicked += fia;
            resetAllModularButton.clicked += OnResetAllFiltersClicked;

            // Listeners are attached once here and removed in OnDestroy, not on every enable.
            InitialiseCategoryOptions();
        }

        private void OnDestroy()
        {
            UninitializeCategoryOptions();
        }

        private void OnEnable()
        {
            for (int i = 0; i < categoryFilterOptions.Length; i++)
            {
                if (categoryFilterOptions[i] == null)
                    continue;

                // This throws if Initialize has not yet created categoryFiltersOnOpen.
                if (categoryFiltersOnOpen.Contains(categoryFilterOptions[i].nameKey))
                {
                    categoryFilterOptions[i].toggle.isOn = true;
                }
                else
                {
                    categoryFilterOptions[i].toggle.isOn = false;
                }
            }

            // Setting toggle.isOn above may fire the category listeners, so the apply button is
            // refreshed after all toggles are set.
            UpdateApplyButton();

            if (isMainCosmeticPanel)
            {
                // Wired by a coroutine because it has to wait until the last category option is
                // assigned.
                StartCoroutine(SetupGamepadNavigation());
            }
        }

        private void OnDisable()
        {
            gamepadNavHelper.ClearNavigation();
        }

        private void FixedUpdate()
        {
            // Passing nulls makes the method derive the tab from the scene. It returns early when
            // nothing has changed, so polling every step costs little.
            UpdateAllOptionsForTab(null, null);

            // The modular apply button is enabled while base layer 0 is in the Hide state and
            // disabled in Show. Any other state leaves it as it is.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Hide") && !applyModularButton.enabled)
            {
                applyModularButton.enabled = true;
            }
            else if (animator.GetCurrentAnimatorStateInfo(0).IsName("Show") && applyModularButton.enabled)
            {
                applyModularButton.enabled = false;
            }
        }
        #endregion 

        public void Initialize()
        {
            FixTranslations();
            
            // This needs categoryFilters to be non-null, or the List constructor throws.
            categoryFiltersOnOpen = new List<string>(categoryFilters);
            
            UpdateAllOptionsForTab(null, null);
        }

        /// <summary>
        /// Calls Clean on every option handler in every tab and sub-tab, skipping null lists and
        /// null entries.
        /// </summary>
        public void Uninitialize()
        {
            foreach (KeyValuePair<string, UnlockableFilterTabOption> kvp in filterTabOptions)
            {
                UnlockableFilterTabOption tabOptions = kvp.Value;

                for (int i = 0; i < tabOptions.filterOptionsByOrder.Length; i++)
                {
                    if (tabOptions.filterOptionsByOrder[i].List == null)
                        continue;

                    for (int j = 0; j < tabOptions.filterOptionsByOrder[i].List.Length; j++)
                    {
                        if (tabOptions.filterOptionsByOrder[i].List[j] == null)
                            continue;

                        tabOptions.filterOptionsByOrder[i].List[j].Clean();
                    }
                }
            }
        }

        private void FixTranslations()
        {
            foreach (ModularUIButtonHandler buttons in buttonsNeedTranslating)
            {
                buttons.Initialize();
            }
        }

        /// <summary>
        /// Uses activeSelf, so this still returns true when a parent object is inactive.
        /// </summary>
        public bool IsOpen()
        {
            return gameObject.activeSelf;
        }

        public void ClosePanel()
        {
            // Deactivating triggers OnDisable, which clears gamepad navigation.
            gameObject.SetActive(false);
        }


        private void UpdateAllOptionsForTab(string tab, string subTab)
        {
            // Called first so the derived values are also available for the lastTab and lastSubTab
            // bookkeeping at the end.
            GetActiveTabAndSubTab(out string currentTab, out string subSubTab);

            if (tab == null || subTab == null)
            {
                tab = currentTab;
                subTab = subSubTab;
            }

            // There may be no active tab, or an active tab with no active sub-tab. In either case
            // nothing is changed.
            if (tab == null || subTab == null)
            {
                return;
            }

            if (!filterTabOptions.TryGetValue(tab, out UnlockableFilterTabOption filterTabOption))
            {
                return;
            }

            // string.Compare returns 0 for equal strings, so a repeat of the same tab and sub-tab
            // pair skips the SetActive loop.
            if (string.Compare(lastTab, tab) == 0 && string.Compare(lastSubTab, subTab) == 0)
            {
                return;
            }

            // Exactly the groups whose OptionName matches subTab are shown, for example "Color"
            // shows only the Color group and hides every other group in that tab.
            for (int i = 0; i < filterTabOption.filterOptionsByOrder.Length; i++)
            {
                bool isActive = string.Compare(subTab, filterTabOption.filterOptionsByOrder[i].OptionName) == 0;
                filterTabOption.filterOptionsByOrder[i].Parent.gameObject.SetActive(isActive);
            }

            lastTab = currentTab;
            lastSubTab = subSubTab;
        }

        /// <summary>
        /// Returns the option array of the group whose OptionName matches subTab, or null when the
        /// tab or the sub-tab is unknown.
        /// </summary>
        public FilterOptionHandler[] GetFilterOptionsForTab(string tab, string subTab)
        {
            if (!filterTabOptions.TryGetValue(tab, out UnlockableFilterTabOption filterTabOption))
            {
                return null;
            }

            for (int i = 0; i < filterTabOption.filterOptionsByOrder.Length; i++)
            {
                if (string.Compare(subTab, filterTabOption.filterOptionsByOrder[i].OptionName) == 0)
                {
                    return filterTabOption.filterOptionsByOrder[i].List;
                }
            }

            return null;
        }

        /// <summary>
        /// True as soon as any sub-tab has a colour or event key stored, or any category slot is
        /// non-empty. Category keys stored inside sub-tabs are not checked.
        /// </summary>
        public bool HasAnyFilter()
        {
            foreach (KeyValuePair<string, UnlockableFilterTabOption> kvp in filterTabOptions)
            {
                foreach (var option in kvp.Value.subTabFilterOptions)
                {
                    if (option != null)
                    {
                        if (option.colorOptions.Count > 0)
                            return true;

                        if (option.eventOptions.Count > 0)
                            return true;
                    }
                }
            }

            // Cleared slots are string.Empty or null, and IsNullOrEmpty treats both as no filter.
            foreach (string option in categoryFilters)
            {
                if (!string.IsNullOrEmpty(option))
                    return true;
            }


            return false;
        }

        /// <summary>
        /// For each sub-tab, converts the current toggle states into key arrays and stores them.
        /// Entries in subTabFilterOptions must be non-null here, unlike in ClearFilters.
        /// </summary>
        public void ApplyFilter()
        {
            foreach (KeyValuePair<string, UnlockableFilterTabOption> kvp in filterTabOptions)
            {
                foreach (var option in kvp.Value.subTabFilterOptions)
                {
                    // ToArray copies the container list, so GetFilterOptionFromContainer works on
                    // a fixed snapshot.
                    string[] colorOptions = GetFilterOptionFromContainer(option.containerColorOptions.list.ToArray());
                    option.UpdateColorOptions(colorOptions);

                    string[] eventOptions = GetFilterOptionFromContainer(option.containerEventOptions.list.ToArray());
                    option.UpdateEventOptions(eventOptions);
                }
            }
        }

        /// <summary>
        /// Resets the stored selections and the visible toggles together, so the UI and the data
        /// agree afterwards.
        /// </summary>
        public void ClearFilters()
        {
            foreach (KeyValuePair<string, UnlockableFilterTabOption> kvp in filterTabOptions)
            {
                foreach (var option in kvp.Value.subTabFilterOptions)
                {
                    if (option != null)
                    {
                        // Clears the stored option lists first, then puts every colour and event
                        // toggle back to its default.
                        option.Clear();

                        foreach (FilterOptionHandler handler in option.containerColorOptions.list)
                        {
                            handler.SetAsDefault();
                        }

                        foreach (FilterOptionHandler handler in option.containerEventOptions.list)
                        {
                            handler.SetAsDefault();
                        }
                    }
                }
            }

            // Slots are set to string.Empty, not removed, so the array keeps its length for
            // OnCategoryFilterSelected to refill.
            for (int i = 0; i < categoryFilters.Length; i++)
            {
                categoryFilters[i] = string.Empty;
            }

            for (int i = 0; i < categoryFilterOptions.Length; i++)
            {
                if (categoryFilterOptions[i] == null)
                    continue;

                // Switching toggles off fires OnCategoryFilterSelected with false, which returns
                // at once, so the stored slots stay empty.
                categoryFilterOptions[i].toggle.isOn = false;
            }
        }

        /// <summary>
        /// Collects the nameKey of every non-null option whose toggle is on, in array order. With
        /// no toggles on it returns an empty array, not null.
        /// </summary>
        private string[] GetFilterOptionFromContainer(FilterOptionHandler[] filterOptions)
        {
            List<string> items = new List<string>();

            for (int i = 0; i < filterOptions.Length; i++)
            {
                var option = filterOptions[i];
                if (option == null)
                    continue;

                if (option.toggle.isOn)
                {
                    items.Add(option.nameKey);
                }
            }

            return items.ToArray();
        }

        private void OnResetAllFiltersClicked()
        {
            ClearFilters();

            // This only changes the layout if the active tab or sub-tab differs from the last one
            // laid out.
            UpdateAllOptionsForTab(null, null);
        }

        /// <summary>
        /// Picks the first active tab that has an active sub-tab. An active tab with no active
        /// sub-tab still sets tab, and a later active tab can overwrite it.
        /// </summary>
        private void GetActiveTabAndSubTab(out string tab, out string subTab)
        {
            tab = null;
            subTab = null;

            foreach (KeyValuePair<string, UnlockableFilterTabOption> kvp in filterTabOptions)
            {
                UnlockableFilterTabOption filterTabOption = kvp.Value;

                // Inactive tabs are skipped.
                if (!filterTabOption.Parent.gameObject.activeSelf)
                {
                    continue;
                }

                tab = kvp.Key;

                // The first active group in the array order is taken as the sub-tab.
                for (int i = 0; i < filterTabOption.filterOptionsByOrder.Length; i++)
                {
                    if (filterTabOption.filterOptionsByOrder[i].Parent.gameObject.activeSelf)
                    {
                        subTab = filterTabOption.filterOptionsByOrder[i].OptionName;
                        return;
                    }
                }
            }
        }
        
        #region Category

        private void InitialiseCategoryOptions()
        {
            for (int i = 0; i < categoryFilterOptions.Length; i++)
            {
                if (categoryFilterOptions[i] == null)
                    continue;

                // A local copy per iteration gives each listener its own option, rather than all
                // listeners sharing the loop variable.
                var categoryOption = categoryFilterOptions[i];
                categoryOption.toggle.onValueChanged.AddListener((isOn) => { OnCategoryFilterSelected(categoryOption, isOn); });
            }
        }

        private void UninitializeCategoryOptions()
        {
            for (int i = 0; i < categoryFilterOptions.Length; i++)
            {
                if (categoryFilterOptions[i] == null)
                    continue;

                // RemoveAllListeners also removes listeners on these toggles that were added
                // outside this class.
                categoryFilterOptions[i].toggle.onValueChanged.RemoveAllListeners();
            }
        }

        /// <summary>
        /// Only a toggle turning on changes the stored slots. Turning off is ignored here.
        /// </summary>
        private void OnCategoryFilterSelected(FilterOptionHandler categoryOption, bool isOn)
        {
            if (!isOn)
            {
                return;
            }

            bool anyOn = false;

            for (int i = 0; i < categoryFilterOptions.Length; i++)
            {
                if (categoryFilterOptions[i] == null)
                    continue;

                // Clears any stored slot that matches the "cat_"-prefixed analytics key of the
                // selected option or of any other option that is on.
                if (categoryFilterOptions[i].nameKey == categoryOption.nameKey)
                {
                    TurnOffCategoryFilter("cat_"+GameAnalyticsHandler.GetCorrectCategoryToLog(categoryFilterOptions[i].nameKey));
                    continue;
                }

                if (categoryFilterOptions[i].toggle.isOn)
                {
                    TurnOffCategoryFilter("cat_" + GameAnalyticsHandler.GetCorrectCategoryToLog(categoryFilterOptions[i].nameKey));
                    continue;
                }

                // Options that are off need no change to the stored selection.
            }

            if (anyOn)
            {
                return;
            }

            // Writes the new key into the first free slot and sets every later free slot to null.
            // For example ["", "", ""] with key "Hats" becomes ["Hats", null, null].
            int count = 0;
            for (int i = 0; i < categoryFilters.Length; i++)
            {
                if (string.IsNullOrWhiteSpace(categoryFilters[i]) || string.IsNullOrEmpty(categoryFilters[i]))
                {
                    if (count == 0)
                    {
                        categoryFilters[i] = categoryOption.nameKey;
                    }
                    else
                    {
                        categoryFilters[i] = null;
                    }

                    count++;
                }
            }
        }

        /// <summary>
        /// Every slot equal to key is set to null, not only the first, and free slots are skipped.
        /// </summary>
        private void TurnOffCategoryFilter(string key)
        {
            for (int i = 0; i < categoryFilters.Length; i++)
            {
                if (string.IsNullOrWhiteSpace(categoryFilters[i]) || string.IsNullOrEmpty(categoryFilters[i]))
                    continue;

                if (string.Compare(categoryFilters[i], key) != 0)
                    continue;

                categoryFilters[i] = null;
            }
        }

        /// <summary>
        /// The button follows the IsDirty flag of the first tab whose parent is active. With no
        /// active tab it is made non-interactable.
        /// </summary>
        private void UpdateApplyButton()
        {
            foreach (KeyValuePair<string, UnlockableFilterTabOption> kvp in filterTabOptions)
            {
                if (!kvp.Value.Parent.gameObject.activeSelf)
                {
                    continue;
                }
                applyButton.interactable = kvp.Value.IsDirty;
                return;
            }

            applyButton.interactable = false;
        }
        #endregion 

        #region Gamepad Navigation

        /// <summary>
        /// This needs at least four category options, because the indices run from the last entry
        /// back to the fourth-from-last.
        /// </summary>
        private IEnumerator SetupGamepadNavigation()
        {
            // Waits until the final entry is assigned, then links the second-to-last option to
            // itself and to the fourth-from-last.
            yield return new WaitUntil(() => categoryFilterOptions[^1] != null);

            gamepadNavHelper.SetNavigation(categoryFilterOptions[^2], categoryFilterOptions[^2], categoryFilterOptions[^4]);

            // The apply button's navigation is set only after the category links, and it points to
            // the last and third-from-last options.
            yield return new WaitUntil(() => applyModularButton != null);

            gamepadNavHelper.SetNavigation(applyModularButton, categoryFilterOptions[^1], categoryFilterOptions[^3]);
        } 
        #endregion
    }
}
