/*
 * Checks the text, colour and icon PetInfoPrefabHandler writes for a pet. The text shows the name
 * in bold, the info in quotes, the cost with a Dust sprite and a zero-padded price, and the
 * rarity. A legendary pet's text turns orange, and the icon is the infoSprites entry whose name
 * matches the pet type. As pet of the week, the card shows a reduced cost, a "PoTW Only" tag and
 * the running pet sale's percentage, and a common pet's text is white. The static discount list is
 * cleared in finally so the sale does not leak into other tests.
 */
using System.Collections.Generic;
using ClawMachine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class PetInfoPrefabHandlerTests
    {
        [Fact]
        public void APetsCardShowsItsNameCostAndRarityColourAndThePetOfTheWeekPriceAndSaleMarks()
        {
            var go = new GameObject("pet info");
            var handler = go.AddComponent<PetInfoPrefabHandler>();
            var text = new GameObject("text").AddComponent<TextMeshProUGUI>();
            var icon = new GameObject("icon").AddComponent<RectTransform>().gameObject.AddComponent<Image>();
            var frog = new Sprite { name = "Frog" };
            Set(handler, "infoText", text);
            Set(handler, "infoIcon", icon);
            Set(handler, "infoSprites", new[] { new Sprite { name = "Cat" }, frog });
            // priceType 1 is the case shown with the Dust sprite, and the reference price 150
            // appears padded as 0150.
            var pet = new PetModifiers { petName = "Hopper", petInfo = "Ribbit", petType = "Frog", petRarity = "Legendary", priceType = 1, referencePrice = 150 };
            try
            {
                handler.InitializePetInfo(pet, false);
                Assert.StartsWith("<b>Hopper</b>\n\"Ribbit\"\n\nPet\nCost: <sprite name=\"Dust\"> 0150\nRarity: Legendary", text.text);
                Assert.Equal((Color)new Color32(251, 152, 1, 255), text.color);
                // The icon is matched by name: "Frog" is the second of the two sprites and equals
                // petType.
                Assert.Same(frog, icon.sprite);

                // The pet of the week costs a fifth of its price less a tenth; a running pet sale is marked.
                ModifierManager.ActiveDiscounts.Add(new ModifierManager.SpecialEventInfo { eligibleItems = new List<string> { "Pets" }, costReduceAmount = 20 });
                pet.petRarity = "Common";
                handler.InitializePetInfo(pet, true);
                // Worked through: a fifth of 150 is 30, and taking off a tenth (3) leaves 27; the
                // -20% comes from the discount's costReduceAmount of 20 on "Pets".
                Assert.Contains("Cost: 27   <color=\"yellow\">PoTW Only</color> <color=#00ff00>-20%</color>", text.text);
                Assert.Equal(Color.white, text.color);
            }
            finally
            {
                ModifierManager.ActiveDiscounts.Clear();
                Object.DestroyImmediate(go);
                // The text and icon objects are not parented to go, so each is destroyed on its
                // own.
                Object.DestroyImmediate(text.gameObject);
                Object.DestroyImmediate(icon.gameObject);
            }
        }
    }
}
