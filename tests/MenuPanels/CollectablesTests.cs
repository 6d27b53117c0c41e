/*
 * Checks the rules of the wardrobe and shop lists, recipes, outfit presets, event filters and
 * material balances on objects built in code. Owned items, favourites and equipped slots are
 * static dictionaries that the tests fill and clear again in finally. Item builds an unlockable
 * with at most one recipe, whose sale cost is half its price in Silver, or no recipe when it has
 * no price.
 */
using System.Collections.Generic;
using System.Linq;
using Handlers.LobbyHandlers;
using Objects;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.MenuPanels
{
    public class CollectablesTests
    {
        /// <summary>
        /// Price null gives no recipes at all, which is how the shop sorts see an item with no
        /// price.
        /// </summary>
        static Unlockable Item(long id, string name, string type = "Hats", int tier = 1, long? price = null, bool onSale = false) => new Unlockable
        {
            id = id,
            name = name,
            type = type,
            tier = tier,
            onSale = onSale,
            recipes = price is long cost ? new[] { new UnlockableRecipe { recipeCosts = new[] { new UnlockableCost { cost = cost, saleCost = cost / 2, currencyType = "Silver" } } } } : null,
        };

        [Fact]
        public void TheWardrobeShowsThePlaceholdersThenWhatIsOwnedFavouritesFirstAndTheShopWhatCanBeBoughtByPrice()
        {
            var empty = Item(1, "Empty");
            var random = Item(2, "Random");
            var cap = Item(10, "Cap", tier: 2);
            var crown = Item(11, "Crown", tier: 5);
            var scarf = Item(12, "Scarf", "Clothes", tier: 1);
            var bow = Item(13, "Bow", tier: 1, price: 50);
            var wig = Item(14, "Wig", tier: 1, price: 80, onSale: true);
            // Cap and Crown count as owned, and Crown is also a favourite.
            PlayerSettings.UserPurchasedCosmetics["Cap"] = true;
            PlayerSettings.UserPurchasedCosmetics["Crown"] = true;
            FirebaseDBManager.playerInventoryMeta["Crown"] = new FirebaseDBManager.playerDataInventoryMetaClass { fav = true };
            try
            {
                var all = new List<Unlockable> { scarf, crown, bow, random, cap, wig, empty };
                all.Sort(new UnlockableComparer());
                // Empty and Random come first. Of the owned items, the favourite Crown comes
                // before Cap. The unowned Bow, Wig and Scarf come last.
                Assert.Equal(new[] { "Empty", "Random", "Crown", "Cap", "Bow", "Wig", "Scarf" }, all.Select(u => u.name));

                // The shop: what is not owned first, on sale first; by price, the unpriced last either way.
                var shop = new List<Unlockable> { cap, bow, wig, scarf };
                shop.Sort((a, b) => UnlockableComparer.CompareByPrice(a, b, "shop"));
                // Wig is on sale at 40 (80/2) and Bow costs 50. Scarf has no price, and Cap is
                // owned, so both come last.
                Assert.Equal(new[] { "Wig", "Bow", "Scarf", "Cap" }, shop.Select(u => u.name));
                shop.Sort((a, b) => UnlockableComparer.CompareByPrice(a, b, "shop", false));
                // With false, Wig and Bow change places, while Scarf and Cap stay at the end.
                Assert.Equal(new[] { "Bow", "Wig", "Scarf", "Cap" }, shop.Select(u => u.name));
                shop.Sort((a, b) => UnlockableComparer.CompareByTier(a, b, "customize", false));
                // Cap, at tier 2, comes before the three tier-1 items.
                Assert.Equal(new[] { "Cap", "Bow", "Wig", "Scarf" }, shop.Select(u => u.name));

                // A list sorted on its own goes by display priority, then id.
                crown.displayPriority = -1;
                var plain = new List<Unlockable> { bow, crown, cap };
                plain.Sort();
                // Crown's priority of -1 puts it first. Cap comes before Bow by id, 10 against 13.
                Assert.Equal(new[] { "Crown", "Cap", "Bow" }, plain.Select(u => u.name));
            }
            finally
            {
                PlayerSettings.UserPurchasedCosmetics.Clear();
                FirebaseDBManager.playerInventoryMeta.Clear();
            }
        }

        [Fact]
        public void ARecipeCountsOnlyInTheCurrenciesAskedForAndItsIndexIsTheRecipesOwn()
        {
            var item = new Unlockable
            {
                recipes = new[]
                {
                    new UnlockableRecipe { recipeCosts = new[] { new UnlockableCost { cost = 5, currencyType = "Gold" } } },
                    new UnlockableRecipe { recipeCosts = new[] { new UnlockableCost { cost = 50, currencyType = "Silver" } } },
                    new UnlockableRecipe { recipeCosts = new[] { new UnlockableCost { cost = 9, currencyType = "Xp" } } },
                },
            };
            // A null list of currencies counts every recipe.
            Assert.Equal(3, item.GetValidRecipes(null).Count);
            Assert.Equal(new long[] { 50, 9 }, item.GetValidRecipes(new[] { "Silver", "Xp" }).Select(r => r.recipeCosts[0].cost));
            // Index 1 among the valid recipes (Xp) is the item's recipe 2.
            Assert.Equal(2, item.GetTrueRecipeIndexFromValidRecipes(1, new[] { "Silver", "Xp" }));
            // A recipe index past the valid ones is none.
            Assert.Equal(-1, item.GetTrueRecipeIndexFromValidRecipes(2, new[] { "Silver", "Xp" }));
        }

        [Fact]
        public void AnOutfitPresetIsWornWhenEverySlotIsAndACopyIsEditedApart()
        {
            var preset = new OutfitPreset("1", "Party");
            Assert.True(preset.IsSlotAvailable());
            Assert.False(preset.IsEquipped());
            preset.SetUnlockable("Hats", "cap");
            // A second item in the same slot replaces the first. That is why only crown must be
            // worn for Hats.
            preset.SetUnlockable("Hats", "crown");
            preset.SetUnlockable("Clothes", "scarf");
            PlayerCustomizationPanelHandler.EquippedUnlockables["Hats"] = "crown";
            try
            {
                // Hats matches, but Clothes is not worn yet, so the preset is not worn.
                Assert.False(preset.IsEquipped());
                PlayerCustomizationPanelHandler.EquippedUnlockables["Clothes"] = "scarf";
                Assert.True(preset.IsEquipped());
                var copy = new OutfitPreset(preset);
                copy.SetEmpty();
                Assert.True(copy.IsSlotAvailable());
                // Emptying the copy leaves the original's slots filled.
                Assert.False(preset.IsSlotAvailable());
            }
            finally { PlayerCustomizationPanelHandler.EquippedUnlockables.Clear(); }
        }

        [Fact]
        public void AnEventFilterPickedTakesItsSelectedColoursAndCanBeTakenOffAndAFreedOneNoLongerAnswers()
        {
            var option = UIParts.Prefab<EventOptionHandler>("event");
            option.toggle = option.gameObject.AddComponent<Toggle>();
            option.nameKey = "Halloween";
            option.fillSelectedColor = Color.yellow;
            option.fillDeslectedColor = Color.grey;
            option.textSelectedColor = Color.black;
            option.textDeselectedColor = Color.white;
            option.gameObject.SetActive(true);
            // Resets the label to the filter's key.
            option.ResetTranslation();
            Assert.Equal("Halloween", option.keyText.text);

            option.toggle.isOn = true;
            // Ticking the toggle sets the selected fill and text colours and shows the remove
            // label.
            Assert.Equal(Color.yellow, option.fillImage.color);
            Assert.Equal(Color.black, option.keyText.color);
            Assert.True(option.removeLabel.activeSelf);
            option.toggle.isOn = false;
            Assert.Equal(Color.grey, option.fillImage.color);
            Assert.False(option.removeLabel.activeSelf);

            option.ClearListeners();
            option.toggle.isOn = true;
            // Once its listeners are cleared, the toggle no longer changes the label.
            Assert.False(option.removeLabel.activeSelf);
        }

        [Fact]
        public void AMaterialsBalanceCountsItsPendingChangesUntilTheLedgerIsCleared()
        {
            var materials = new GameObject("materials").AddComponent<MaterialsHandler>();
            materials.SetCurrentBalance("wool", 10);
            materials.ModifyMaterialLedger("wool", -3);
            materials.ModifyMaterialLedger("wool", -2);
            // The balance of 10 plus the ledger's -3 and -2 gives 5.
            Assert.Equal(5, materials.GetCombinedBalanceOfMaterial("wool"));
            Assert.Equal(-5, materials.GetLedgerBalanceOfMaterial("wool"));
            // A material never set counts as 0.
            Assert.Equal(0, materials.GetCombinedBalanceOfMaterial("silk"));
            materials.ClearLedger();
            Assert.Equal(10, materials.GetCombinedBalanceOfMaterial("wool"));
        }
    }
}
