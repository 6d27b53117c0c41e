/*
 * Opens the mystery item panel with three hats in tiers 0, 2 and 1, then checks the texts, the
 * prize order and the featured tier. Prize children are named with a one-based position and the
 * item key, in tier order. The highest tier is shown as the tier text, and the lower-tier prizes
 * fill the tiered list. Reopening after the top prize is removed rebuilds the children rather than
 * appending, and the tier text drops to the next tier.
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
        public void OpeningAnOfferListsItsPrizesByTierAndFeaturesTheTopTierWhichReopeningReplaces()
        {
            var panel = Parts.Fill(Frames.Inactive("mystery item panel").AddComponent<MysteryItemPanelHandler>());
            var prefab = Frames.Inactive("prize").AddComponent<ClawMachinePrizeUI>();
            Set(panel, "prizeUIPrefab", prefab);
            Set(panel, "gamepadNavHelper", Frames.Inactive("nav").AddComponent<GamepadNavHelper>());
            var container = (RectTransform)Get(panel, "tieredContainer");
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
            // The machine name is static, so it is saved here and restored in finally for other
            // tests.
            string machine = ClawMachineGameManager.machineName;
            ClawMachineGameManager.machineName = "Hat Machine";
            try
            {
                panel.OpenPanel(offer);
                Assert.True(panel.IsPanelOpen());
                Assert.Equal("Hat Machine", ((TMP_Text)Get(panel, "machineName")).text);
                Assert.Equal("Mystery Box", ((TMP_Text)Get(panel, "titleText")).text);
                Assert.Equal("One of these", ((TMP_Text)Get(panel, "descriptionText")).text);
                // In tier order: hatA (0), hatC (1), hatB (2), numbered 1 to 3.
                Assert.Equal(new[] { "1.hatA", "2.hatC", "3.hatB" }, Enumerable.Range(0, container.childCount).Select(i => container.GetChild(i).name));
                // The top tier here is 2, shown as GOLD; after hatB is removed the top is 1, shown
                // as SILVER.
                Assert.Equal(PrizeTierType.GOLD.GetString(), ((TMP_Text)Get(panel, "tierText")).text);
                Assert.False(((GameObject)Get(panel, "gooseObj")).activeSelf);
                // Sorted by name because the list's own order is not checked; only the two
                // lower-tier prizes are in it.
                Assert.Equal(new[] { "1.hatA", "2.hatC" }, ((List<ClawMachinePrizeUI>)Get(panel, "tieredPrizes")).Select(p => p.name).OrderBy(n => n));

                offer.mysteryItemMap.Remove("hatB");
                panel.OpenPanel(offer);
                // Only two children remain, so the earlier ones were cleared before the rebuild.
                Assert.Equal(new[] { "1.hatA", "2.hatC" }, Enumerable.Range(0, container.childCount).Select(i => container.GetChild(i).name));
                Assert.Equal(PrizeTierType.SILVER.GetString(), ((TMP_Text)Get(panel, "tierText")).text);

                panel.ClosePanel();
                Assert.False(panel.IsPanelOpen());
            }
            finally
            {
                ClawMachineGameManager.machineName = machine;
            }
        }
    }
}
