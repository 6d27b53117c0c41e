/*
 * Drives the unlockable filter with one Outfits tab. The tab has two option lists, Hats and
 * Shirts, paired with category toggles of the same names. Its sub-tab colour options are the red
 * and blue toggles of the Hats list. Opening shows the Hats list and hides Shirts, and applying
 * copies the chosen colour names into the sub-tab option. Reset clears both the toggle and the
 * chosen colours.
 */
using System.Collections.Generic;
using Handlers.LoadingSceneHandlers;
using Handlers.LobbyHandlers;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using Xunit;

namespace Tests.Handlers
{
    public class UnlockableFilterHandlerTests
    {
        /// <summary>
        /// Creates a toggle-backed option under the given transform; its name key is the label the
        /// filter reports when the option is chosen.
        /// </summary>
        private static FilterOptionHandler Option(string key, Transform list)
        {
            var option = new GameObject(key).AddComponent<FilterOptionHandler>();
            option.transform.SetParent(list);
            option.nameKey = key;
            option.toggle = option.gameObject.AddComponent<Toggle>();
            return option;
        }

        [Fact]
        public void OpeningShowsTheOpenSubTabsListApplyingKeepsTheChosenColoursAndResetAllClearsThem()
        {
            var filter = UIParts.Prefab<UnlockableFilterHandler>("Filter");
            var tab = new GameObject("Outfits tab").transform;
            var hats = new GameObject("Hats list").transform;
            var shirts = new GameObject("Shirts list").transform;
            FilterOptionHandler red = Option("red", hats), blue = Option("blue", hats);
            var colours = new SubTabFilterOption();
            colours.containerColorOptions.list.AddRange(new[] { red, blue });
            Fields.Set(filter, "filterTabOptions", new SerializableDictionary<string, UnlockableFilterTabOption>
            {
                ["Outfits"] = new UnlockableFilterTabOption
                {
                    Parent = tab,
                    filterOptionsByOrder = new[]
                    {
                        new FilterOptionsByOrder { OptionName = "Hats", Parent = hats, List = new[] { red, blue } },
                        new FilterOptionsByOrder { OptionName = "Shirts", Parent = shirts, List = new FilterOptionHandler[0] }
                    },
                    subTabFilterOptions = new[] { colours }
                }
            });
            FilterOptionHandler hatsCategory = Option("Hats", tab), shirtsCategory = Option("Shirts", tab);
            filter.categoryFilterOptions = new[] { hatsCategory, shirtsCategory };
            // Both category slots start empty, so no filter is active before anything is toggled.
            filter.CategoryFilters = new[] { "", "" };
            // Initialize is called with every field in place and before activation.
            filter.Initialize();
            filter.gameObject.SetActive(true);

            Assert.True(hats.gameObject.activeSelf);
            Assert.False(shirts.gameObject.activeSelf);
            Assert.False(filter.HasAnyFilter());

            red.toggle.isOn = true;
            filter.ApplyFilter();
            Assert.Equal(new List<string> { "red" }, colours.colorOptions);
            Assert.True(filter.HasAnyFilter());

            filter.resetAllModularButton.onClick.Invoke();
            Assert.False(red.toggle.isOn);
            Assert.Empty(colours.colorOptions);
            Assert.False(filter.HasAnyFilter());

            shirtsCategory.toggle.isOn = true;
            // Turning the Shirts category on writes its name into the first CategoryFilters slot
            // at once, without calling ApplyFilter.
            Assert.Equal("Shirts", filter.CategoryFilters[0]);
        }
    }
}
