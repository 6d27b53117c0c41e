/*
 * Opens the mystery item panel on an offer of three hats in tiers 0, 2 and 1, then checks the
 * panel's texts, the order of the prize list and which prize is featured. Picking an unlockable
 * must retitle the panel and put its hat model inside the featured prize, without rebuilding the
 * list. Reopening after the top-tier prize is removed must rebuild the list and feature the next
 * tier down. In finally the static claw machine name is restored and the registered hat object is
 * destroyed.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class MysteryItemPanelHandlerTests
    {
        [Fact]
        public void OpeningAnOfferListsItsPrizesByTierAndFeaturesTheTopTierWhereAPickedHatShowsAndWhichReopeningReplaces()
        {
            var panel = Parts.Lists(Parts.Fill(Frames.Inactive("mystery item panel").AddComponent<MysteryItemPanelHandler>()));
            Set(panel, "prizeUIPrefab", Parts.Fill(Frames.Inactive("prize").AddComponent<ClawMachinePrizeUI>()));
            Set(panel, "gamepadNavHelper", Frames.Inactive("nav").AddComponent<GamepadNavHelper>());
            Parts.Child(((GameObject)Get(panel, "gooseObj")).transform, "base");
            var container = (RectTransform)Get(panel, "tieredContainer");
            var hat = Frames.Inactive("Hat_CrownHat");
            // Registers the hat at the Resources path that the picked CrownHat id should resolve
            // to; Unity names its copy Hat_CrownHat(Clone), which is what the final check looks
            // for.
            Resources.Add("Cosmetics/Gooses/Hat_CrownHat", hat);
            var offer = new PlayerOffers
            {
                title = new TranslationItem { fallbackValue = "Mystery Box" },
                description = new TranslationItem { fallbackValue = "One of these" },
                mysteryItemMap = new Dictionary<string, OfferMysteryItem>
                {
                    ["hatA"] = new OfferMysteryItem { type = "hat", tier = 0 },
                    ["hatB"] = new OfferMysteryItem { type = "hat", tier = 2 },
                    ["hatC"] = new OfferMysteryItem { type = "hat", tier = 1 },
                }
            };
            string machine = ClawMachineGameManager.machineName;
            ClawMachineGameManager.machineName = "Hat Machine";
            try
            {
                panel.OpenPanel(offer);
                Assert.True(panel.IsPanelOpen());
                Assert.Equal("Hat Machine", ((TMP_Text)Get(panel, "machineName")).text);
                Assert.Equal("Mystery Box", ((TMP_Text)Get(panel, "titleText")).text);
                Assert.Equal("One of these", ((TMP_Text)Get(panel, "descriptionText")).text);
                // Entries are named by rank and key in ascending tier order: hatA (tier 0) is 1,
                // hatC (tier 1) is 2, hatB (tier 2) is 3.
                Assert.Equal(new[] { "1.hatA", "2.hatC", "3.hatB" }, Enumerable.Range(0, container.childCount).Select(i => container.GetChild(i).name));
                // The highest tier present, tier 2 for hatB, is featured and shown as GOLD, and
                // the goose display stays hidden.
                Assert.Equal(PrizeTierType.GOLD.GetString(), ((TMP_Text)Get(panel, "tierText")).text);
                Assert.False(((GameObject)Get(panel, "gooseObj")).activeSelf);
                // tieredPrizes holds the two non-featured entries, sorted by name here because
                // their list order is not asserted.
                Assert.Equal(new[] { "1.hatA", "2.hatC" }, ((List<ClawMachinePrizeUI>)Get(panel, "tieredPrizes")).Select(p => p.name).OrderBy(n => n));

                // A picked hat shows in the featured tier; the tiers stay listed.
                panel.SelectUnlockable(new global::Objects.UnlockableInfo { displayName = "Crown", itemType = "gooseCosmetic", id = "CrownHat", itemTier = 1 });
                Assert.Equal("Crown", ((TMP_Text)Get(panel, "titleText")).text);
                Assert.Equal(new[] { "1.hatA", "2.hatC", "3.hatB" }, Enumerable.Range(0, container.childCount).Select(i => container.GetChild(i).name));
                // The implicit Unity bool is false for destroyed objects, so every tiered prize
                // still being true shows that the pick did not rebuild the list.
                Assert.All((List<ClawMachinePrizeUI>)Get(panel, "tieredPrizes"), p => Assert.True(p));
                Assert.NotNull(container.Find("3.hatB").GetComponent<ClawMachinePrizeUI>().GetVisualContainer().Find("Hat_CrownHat(Clone)"));

                // With hatB gone the top tier is 1, so the reopened list drops 3.hatB and features
                // hatC as SILVER.
                offer.mysteryItemMap.Remove("hatB");
                panel.OpenPanel(offer);
                Assert.Equal(new[] { "1.hatA", "2.hatC" }, Enumerable.Range(0, container.childCount).Select(i => container.GetChild(i).name));
                Assert.Equal(PrizeTierType.SILVER.GetString(), ((TMP_Text)Get(panel, "tierText")).text);

                panel.ClosePanel();
                Assert.False(panel.IsPanelOpen());
            }
            finally
            {
                // Puts back the static machine name so later tests see the value they started
                // with.
                ClawMachineGameManager.machineName = machine;
                Object.DestroyImmediate(hat);
            }
        }
    }
}
