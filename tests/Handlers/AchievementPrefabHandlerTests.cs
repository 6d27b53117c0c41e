/*
 * Initializes achievement tiles and checks what the tile shows: the progress bar, the reward slots
 * and icons, the rune count text, the stored reward data and the completed checkmark. Tile builds
 * a tile from a prefab and fills its three-slot arrays by reflection. The test registers the user
 * achievement and the UI screen singletons first, because Initialize reads from them. A second
 * tile with no rewards must hide itself.
 */
using System.Linq;
using Handlers;
using Handlers.PrefabAttachedHandlers;
using Managers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Handlers
{
    public class AchievementPrefabHandlerTests
    {
        /// <summary>
        /// Each call returns a fresh active tile with three reward slots, three completed icons and
        /// three Image icons. These are written into private fields by name.
        /// </summary>
        private static AchievementPrefabHandler Tile()
        {
            var tile = UIParts.Prefab<AchievementPrefabHandler>("Achievement");
            // Initialize stores the rewards on this component, so it has to be attached
            // beforehand.
            tile.gameObject.AddComponent<TOCContentTab.AchievementsData>();
            GameObject[] Slots(string name) => Enumerable.Range(0, 3).Select(i => new GameObject(name + i)).ToArray();
            Fields.Set(tile, "rewardObjs", Slots("reward"));
            Fields.Set(tile, "rewardCompletedIcons", Slots("completed"));
            Fields.Set(tile, "rewardIcons", Slots("icon").Select(o => o.AddComponent<Image>()).ToArray());
            // The tile is activated only after its fields are filled, so whatever runs on
            // activation sees complete arrays.
            tile.gameObject.SetActive(true);
            return tile;
        }

        private static AchievementDeposit Deposit(string currency, int value) => new AchievementDeposit { currencyType = currency, value = value };

        [Fact]
        public void AnAchievementInProgressShowsHowFarItIsAndEachRewardInItsSlot()
        {
            // The manager records "Win ten" as redeemed. The tile shows the completed checkmark
            // even though the progress passed in is only 5.
            new GameObject("Achievements").AddComponent<AchievementsManager>().userAchievements["Win ten"] = new UserAchievement(1, 10, 0) { redeemed = true };
            var screens = UIScreenManager.Instance;
            screens.NamePlateController.EXPSprite = new Sprite();
            screens.RuneController.RuneIcon.text = new GameObject("runes").AddComponent<TextMeshProUGUI>();
            var achievement = new Achievement
            {
                name = "Win ten", threshold = 10,
                rewards = new AchievementRewards { deposits = new[] { Deposit("experience", 50), Deposit("rune", 3), Deposit("mystery", 1) } }
            };
            AchievementPrefabHandler tile = Tile();

            // Progress 5 out of a threshold of 10 sets the bar's x scale to 0.5.
            tile.Initialize(achievement, false, new UserAchievement(1, 5, 0), null);

            Assert.Equal(0.5f, tile.progress.localScale.x);
            var slots = (GameObject[])Fields.Get(tile, "rewardObjs");
            // Of the three deposits, only the experience one takes a slot. The rune deposit shows
            // up as the rune text "3", and the third slot stays off.
            Assert.Equal(new[] { true, false, false }, slots.Select(s => s.activeSelf));
            Assert.Same(screens.NamePlateController.EXPSprite, ((Image[])Fields.Get(tile, "rewardIcons"))[0].sprite);
            Assert.True(((GameObject[])Fields.Get(tile, "rewardCompletedIcons"))[0].activeSelf);
            Assert.Equal("3", screens.RuneController.RuneIcon.text.text);
            // Exactly one reward is stored on the achievements data component.
            Assert.Single(tile.GetComponent<TOCContentTab.AchievementsData>().Reward.rewards);
            Assert.True(((GameObject)Fields.Get(tile, "completedCheckmark")).activeSelf);

            AchievementPrefabHandler empty = Tile();
            // An achievement with no deposits leaves the tile inactive.
            empty.Initialize(new Achievement { name = "Nothing", threshold = 1, rewards = new AchievementRewards() }, false, new UserAchievement(2, 0, 0), null);
            Assert.False(empty.gameObject.activeSelf);
        }
    }
}
