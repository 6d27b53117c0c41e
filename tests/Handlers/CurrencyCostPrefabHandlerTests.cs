/*
 * Checks a price widget that writes an unlockable's cost into a text field, picks its currency's
 * icon, and returns whether the wallet for that currency covers the cost. The sprite array is
 * placed on the customize handler before the prefab is built. Wallets for both currencies go into
 * the shared currency manager inside try, and finally removes them so other tests start with no
 * balances.
 */
using ClawMachine;
using Handlers;
using Handlers.PrefabAttachedHandlers;
using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Handlers
{
    public class CurrencyCostPrefabHandlerTests
    {
        [Fact]
        public void APriceShowsItsCurrencyAndSalePriceAndTellsWhetherThePlayerCanAffordIt()
        {
            var sprites = UIScreenManager.Instance.CustomizeHandler.currencySprites = new[] { new Sprite(), new Sprite() };
            var price = UIParts.Prefab<CurrencyCostPrefabHandler>("Price");
            price.gameObject.SetActive(true);
            var text = (TextMeshProUGUI)Fields.Get(price, "text");
            var icon = (Image)Fields.Get(price, "icon");
            try
            {
                CurrencyManager.instance.wallets[nameof(ECurrencyType.Currency)] = new UserWallet { value = 150 };
                CurrencyManager.instance.wallets[nameof(ECurrencyType.Token)] = new UserWallet { value = 2 };

                // With 150 in Currency, a cost of 100 is affordable and takes the first sprite.
                // Passing true with a cost of 201 writes 100 followed by 201 struck through in
                // red, and returns false because 201 is more than 150.
                Assert.True(price.Initialize(new UnlockableCost { cost = 100 }, false));
                Assert.Equal("100", text.text);
                Assert.Same(sprites[0], icon.sprite);

                Assert.False(price.Initialize(new UnlockableCost { cost = 201 }, true));
                Assert.Equal("100<s><#FF0000> 201</color></s>", text.text);

                // A Token cost of 3 against a balance of 2 is refused and switches to the second
                // sprite. A cost of 0 empties the text and also returns false.
                Assert.False(price.Initialize(new UnlockableCost { cost = 3, currencyType = "Token" }, false));
                Assert.Same(sprites[1], icon.sprite);

                Assert.False(price.Initialize(new UnlockableCost { cost = 0 }, false));
                Assert.Equal("", text.text);
            }
            finally
            {
                CurrencyManager.instance.wallets.Remove(nameof(ECurrencyType.Currency));
                CurrencyManager.instance.wallets.Remove(nameof(ECurrencyType.Token));
            }
        }
    }
}
