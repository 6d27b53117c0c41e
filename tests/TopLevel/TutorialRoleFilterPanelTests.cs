/*
 * Checks the role filter panel against a tutorial menu made by the handler tests' builder. The
 * handler is given menu settings that enable role 3 and map 1. The panel, built inactive with
 * three tabs, sub panels and indicators, role options for 3 and 5, three maps and a map option
 * prefab, reads those settings when initialized. Opening it offline locks the role tabs and shows
 * the map tab. Changing toggles and applying writes the choice back into the handler's settings
 * and filters the role list again.
 */
using System.Linq;
using Managers.GameManagers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class TutorialRoleFilterPanelTests
    {
        /// <summary>
        /// Makes a UI child with a rect transform under the given parent and returns the added
        /// component.
        /// </summary>
        static T Part<T>(string name, Transform parent) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent);
            return go.AddComponent<T>();
        }

        [Fact]
        public void TheFilterShowsTheHandlersSettingsAndAppliesTheChosenRolesAndMapsToTheRoleList()
        {
            var chef = new TutorialRole { roleType = RoleType.Hunter, roleName = "HH Chef", filterValue = 3, MapFilters = new[] { 1 } };
            var ann = new TutorialRole { roleType = RoleType.Survivor, roleName = "Ann", filterValue = 5, MapFilters = new[] { 2 } };
            var bob = new TutorialRole { roleType = RoleType.Survivor, roleName = "Bob", filterValue = 7, MapFilters = new[] { 1 } };
            var (handler, _, _) = TutorialHandlerTests.Menu(chef, ann, bob);
            handler.gameObject.SetActive(true);
            EngineLoop.RunFrame();
            // Set after the handler's first frame, these are the settings the panel reads on
            // initialize: role 3 and map id 1 enabled.
            Set(handler, "menuSettings", new TutorialMenu.MenuData { enabledMonsters = new[] { 3 }, enabledStages = new[] { new TutorialMenu.StageData { mapID = 1 } } });

            var go = Frames.Inactive("role filter");
            go.AddComponent<TweenHandler>();
            var panel = go.AddComponent<TutorialRoleFilterPanel>();
            var tabs = Enumerable.Range(0, 3).Select(i => Part<Toggle>("Tab " + i, go.transform)).ToArray();
            var subPanels = Enumerable.Range(0, 3).Select(i => Part<CanvasGroup>("sub panel " + i, go.transform)).ToArray();
            var indicators = Enumerable.Range(0, 3).Select(i => Part<Image>("indicator " + i, go.transform).gameObject).ToArray();
            var roleOptions = new[] { 3, 5 }.Select(id =>
            {
                var option = Part<RoleOptionHandler>("role " + id, go.transform);
                Set(option, "roleID", id);
                Set(option, "toggle", option.gameObject.AddComponent<Toggle>());
                Set(option, "panel", panel);
                return option;
            }).ToArray();
            var maps = ScriptableObject.CreateInstance<MapsData>();
            // Three maps, so the panel should build one map option for each, with ids 0 to 2.
            maps.mapOptionsData = Enumerable.Range(0, 3).Select(i => new MapsData.MapOptionData { mapName = "map " + i, mapImages = new[] { new Sprite(), new Sprite() } }).ToArray();
            var content = Part<RectTransform>("content", go.transform);
            // An extra child under the content holder that is not a map option; the count below
            // looks only for map option handlers.
            Part<RectTransform>("kept entry", content);
            var prefab = Frames.Inactive("map option").AddComponent<MapOptionHandler>();
            Set(prefab, "toggle", prefab.gameObject.AddComponent<Toggle>());
            Set(panel, "handler", handler);
            Set(panel, "tabs", tabs.Select(t => t.gameObject).ToArray());
            Set(panel, "subPanels", subPanels.Select(s => s.gameObject).ToArray());
            Set(panel, "indicators", indicators);
            Set(panel, "roleOptions", roleOptions);
            Set(panel, "difficulityOptions", new DifficultyOptionHandler[0]);
            Set(panel, "mapsData", maps);
            Set(panel, "contentHolder", content.transform);
            Set(panel, "mapOptionPrefab", prefab);
            go.SetActive(true);

            // Initializing turns on the role option for 3 but not for 5, and only the map option
            // for id 1, matching the handler's settings.
            panel.InitializeFilter();
            Toggle RoleToggle(int i) => (Toggle)Get(roleOptions[i], "toggle");
            Assert.True(RoleToggle(0).isOn);
            Assert.False(RoleToggle(1).isOn);
            // Inactive entries are included, since the lookup passes true for inactive children.
            var mapOptions = content.GetComponentsInChildren<MapOptionHandler>(true);
            Assert.Equal(new[] { 0, 1, 2 }, mapOptions.Select(m => m.GetMapID()));
            Assert.Equal(new[] { false, true, false }, mapOptions.Select(m => ((Toggle)Get(m, "toggle")).isOn));
            Assert.True(tabs[0].isOn && indicators[0].activeSelf && !indicators[1].activeSelf);
            // Initialize selects the first tab and its indicator but leaves every sub panel
            // hidden.
            Assert.All(subPanels, s => Assert.False(s.gameObject.activeSelf));

            // Offline, the panel opens on the map tab with the role tabs locked.
            panel.OpenPanel();
            Assert.False(tabs[0].interactable || tabs[1].interactable);
            Assert.True(tabs[2].isOn && subPanels[2].gameObject.activeSelf && indicators[2].activeSelf);

            // The player adds Ann's role, swaps the map for the first hunter map and applies.
            RoleToggle(1).isOn = true;
            ((Toggle)Get(mapOptions[1], "toggle")).isOn = false;
            ((Toggle)Get(mapOptions[2], "toggle")).isOn = true;
            // Applying with roles 3 and 5 and only map 2 on stores them as the new settings, with
            // areas 0 and 1 for that map, and only the chef is expected to stay visible.
            panel.ApplyFilter();
            var settings = handler.GetTutorialMenuSettings();
            Assert.Equal(new[] { 3, 5 }, settings.enabledMonsters);
            Assert.Equal(2, settings.enabledStages.Single().mapID);
            Assert.Equal(new[] { 0, 1 }, settings.enabledStages.Single().enabledAreas);
            Assert.True(chef.visible);
            Assert.False(ann.visible || bob.visible);
        }
    }
}
