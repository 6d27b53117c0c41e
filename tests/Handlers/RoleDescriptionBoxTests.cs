/*
 * Assembles a role description box from objects made by hand and checks its title, description,
 * info rows, stars, chance texts and gamepad hand-over. The role configs are written into
 * GameDataManager's private static field through reflection, and three roles are added to
 * RoleAssigningHandler.ValidRoleTypes. Both are static and outlive a test instance, so Dispose
 * clears them. Every object created through Make is recorded in `made` for Dispose to destroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Handlers.SettingsHandler;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.Handlers
{
    public class RoleDescriptionBoxTests : IDisposable
    {
        private readonly RoleDescriptionBoxHandler box;
        /// <summary>
        /// Every object this fixture creates, destroyed in Dispose after each test.
        /// </summary>
        private readonly List<Object> made = new List<Object>();

        /// <summary>The role description box of the settings panel, with its info row prefab, stars and change button.</summary>
        public RoleDescriptionBoxTests()
        {
            var go = Make("role description");
            // The box's object stays inactive until every reference is set. Unity runs Awake and
            // OnEnable only on activation, so the components never start with missing fields.
            go.SetActive(false);
            box = go.AddComponent<RoleDescriptionBoxHandler>();
            Fields.Set(box, "panelAnimator", go.AddComponent<Animator>());
            box.roleIcon = go.AddComponent<Image>();
            box.frameIcon1 = Make("frame 1").AddComponent<Image>();
            box.frameIcon2 = Make("frame 2").AddComponent<Image>();
            box.titleText = Make("title").AddComponent<TextMeshProUGUI>();
            box.descText = Make("description").AddComponent<TextMeshProUGUI>();
            // The change-role button does not come from Make, so its object is added to `made`
            // directly.
            made.Add((box.changeRoleButton = UIParts.ModularButton("change role")).gameObject);
            box.changeRoleButton.transform.SetParent(go.transform);
            box.starSprites = Enumerable.Range(0, 3).Select(i =>
            {
                var star = Make("star " + i);
                // Each star sits in its own slot object, because the random-role test checks the
                // slot's active state rather than the star's.
                star.transform.SetParent(Make("star slot " + i).transform);
                return star.AddComponent<Image>();
            }).ToArray();
            var info = Make("info prefab").AddComponent<RoleAbilityInfoHandler>();
            info.title = Make("info title").AddComponent<TextMeshProUGUI>();
            info.value = Make("info value").AddComponent<TextMeshProUGUI>();
            info.title.transform.SetParent(info.transform);
            info.value.transform.SetParent(info.transform);
            box.infoPrefab = info;
            box.infoParent = Make("info list").transform;
            box.roleDescScroll = go.AddComponent<ScrollRect>();
            box.scrollHandle = Make("handle").AddComponent<Image>();
            box.gamepadNavHelper = Make("navigation").AddComponent<GamepadNavHelper>();
            box.gamepadNavHelper.enabled = false;
            // Gives the global popup handler a debug panel. Dispose destroys that handler's
            // object.
            Fields.Set(Popup_GlobalHandler.Instance, "advancedDebugPanel", Make("debug panel").AddComponent<RectTransform>());
            go.SetActive(true);
            box.Init();

            // Chances: Duck 2, Goose 4 and Scientist 4 make 10 in all. Duck shows 2/10 = 20% and
            // Goose 4/10 = 40%. Scientist adds to the total but is not among the rows the Duck
            // test expects.
            SettingsRoles.SetValue(null, new RoleConfigs
            {
                Configs =
                {
                    new RoleConfigMapping { Role = RoleType.Duck, RoleName = "Duck", LongDescription = "Eats geese.", Rarity = "Common", Faction = "Ducks", ChangeChance = 2 },
                    new RoleConfigMapping { Role = RoleType.Goose, RoleName = "Goose", ChangeChance = 4 },
                    new RoleConfigMapping { Role = RoleType.Scientist, RoleName = "Scientist", ChangeChance = 4 },
                    new RoleConfigMapping { Role = RoleType.RandomRole, RoleName = "Random" }
                }
            });
            // These three roles are the playable ones. RandomRole is left out.
            RoleAssigningHandler.ValidRoleTypes.UnionWith(new[] { RoleType.Duck, RoleType.Goose, RoleType.Scientist });
        }

        /// <summary>
        /// The field is static, so GetValue and SetValue take null as their target.
        /// </summary>
        private static FieldInfo SettingsRoles =>
            typeof(GameDataManager).GetField("settingsRoleConfigs", BindingFlags.NonPublic | BindingFlags.Static);

        private GameObject Make(string name)
        {
            var go = new GameObject(name);
            made.Add(go);
            return go;
        }

        /// <summary>
        /// Reads each info row in child order as its title text followed by its value text.
        /// </summary>
        private string[] InfoRows() => Enumerable.Range(0, box.infoParent.childCount)
            .Select(i => box.infoParent.GetChild(i).GetComponent<RoleAbilityInfoHandler>())
            .Select(row => row.title.text + row.value.text).ToArray();

        public void Dispose()
        {
            // The info rows are instantiated under infoParent by the box and are not in `made`, so
            // they are destroyed here first.
            foreach (Transform row in box.infoParent) Object.DestroyImmediate(row.gameObject);
            foreach (var obj in made) Object.DestroyImmediate(obj);
            Object.DestroyImmediate(Popup_GlobalHandler.Instance.gameObject);
            SettingsRoles.SetValue(null, null);
            RoleAssigningHandler.ValidRoleTypes.Clear();
        }

        [Fact]
        public void ShowingARoleListsItsFactionRarityAndTheChanceOfEachShownRoleAmongAllPlayable()
        {
            box.SetRole(RoleType.Duck, true);

            Assert.Equal("Duck", box.titleText.text);
            Assert.Equal("Eats geese.", box.descText.text);
            Assert.Equal(new[] { "Faction: Ducks", "Rarity: Common", "Duck Chance:20%", "Goose Chance:40%" }, InfoRows());
        }

        [Fact]
        public void ARandomRoleShowsNoFactionAndHidesTheFirstStarAndAnUnknownRoleChangesNothing()
        {
            box.SetRole(RoleType.RandomRole, true);

            Assert.Equal("Random", box.titleText.text);
            // A random role shows the faction "Default" and an empty rarity, since its config sets
            // neither.
            Assert.Equal(new[] { "Faction: Default", "Rarity: " }, InfoRows().Take(2));
            Assert.False(box.starSprites[0].transform.parent.gameObject.activeSelf);
            Assert.True(box.starSprites[1].transform.parent.gameObject.activeSelf);

            // This call, with false as its second argument, leaves the random role's title in
            // place.
            box.SetRole(RoleType.Goose, false);
            Assert.Equal("Random", box.titleText.text);
        }

        [Fact]
        public void AChanceThatRoundsToNothingShowsAsUnderOnePercent()
        {
            ((RoleConfigs)SettingsRoles.GetValue(null)).Configs[1].ChangeChance = 500;

            box.SetRole(RoleType.Duck, true);

            Assert.Contains("Duck Chance:< 1%", InfoRows());
        }

        [Fact]
        public void OpeningHandsTheGamepadToTheBoxAndClosingTakesItBack()
        {
            bool opened = false, closed = false;
            box.OnOpen += () => opened = true;
            box.OnClose += () => closed = true;

            box.OpenPanel();
            // A short wait is given after opening before the open state and the gamepad helper are
            // checked.
            Frames.Wait(0.05f);

            Assert.True(opened && box.IsOpen());
            Assert.True(box.gamepadNavHelper.enabled);
            Assert.True(box.changeRoleButton.interactable);

            // Closing is checked at once, with no wait.
            box.ClosePanel();

            Assert.True(closed);
            Assert.False(box.IsOpen());
            Assert.False(box.gamepadNavHelper.enabled);
        }
    }
}
