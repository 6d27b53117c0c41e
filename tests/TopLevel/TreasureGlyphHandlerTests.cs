/*
 * Checks TreasureGlyphHandler.Initialize with login-bonus deposits. A currency deposit should show
 * only the currency container, with the given icon and the amount as text. It should also set the
 * chest animator's EndState, or its IdleState when idleStay is passed, to the state for its
 * currency kind. The test compares against AnimationState values through the State alias.
 */
using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using State = TreasureGlyphHandler.AnimationState;

namespace Tests.TopLevel
{
    public class TreasureGlyphHandlerTests
    {
        [Fact]
        public void ALoginDepositShowsTheCurrencyItsCountAndTheChestOfItsKindAsTheEndOrIdleState()
        {
            var go = new GameObject("treasure");
            var glyph = go.AddComponent<TreasureGlyphHandler>();
            // Every part is made a child of the treasure object so the whole setup hangs from one
            // root.
            T Part<T>(string name) where T : Component { var part = new GameObject(name); part.transform.SetParent(go.transform); return part.AddComponent<T>(); }
            var currency = Part<RectTransform>("currency").gameObject;
            var unlockable = Part<RectTransform>("unlockable").gameObject;
            var xp = Part<RectTransform>("xp").gameObject;
            var animator = Part<Animator>("chest");
            var icon = Part<Image>("icon");
            var count = Part<TextMeshProUGUI>("count");
            Set(glyph, "currencyContainer", currency);
            Set(glyph, "unlockableContainer", unlockable);
            Set(glyph, "xpContainer", xp);
            Set(glyph, "treasureAnimator", animator);
            Set(glyph, "currencyIcon", icon);
            Set(glyph, "currencyCount", count);
            var coin = new Sprite();

            // A gems deposit of 25 shows the currency container with the coin sprite and the text
            // "25", hides the unlockable and XP containers, and ends on Purple.
            glyph.Initialize(new LoginBonusDeposit { currencyType = "gems", value = 25 }, coin);
            Assert.True(currency.activeSelf);
            Assert.False(unlockable.activeSelf);
            Assert.False(xp.activeSelf);
            Assert.Same(coin, icon.sprite);
            Assert.Equal("25", count.text);
            Assert.Equal((int)State.Purple, animator.GetInteger("EndState"));

            // With idleStay, the coins deposit sets IdleState to Yellow, and EndState keeps the
            // Purple from the gems deposit.
            glyph.Initialize(new LoginBonusDeposit { currencyType = "coins", value = 3 }, coin, idleStay: true);
            Assert.Equal((int)State.Yellow, animator.GetInteger("IdleState"));
            Assert.Equal((int)State.Purple, animator.GetInteger("EndState"));
            // A vials deposit sets EndState to its own Vials state.
            glyph.Initialize(new LoginBonusDeposit { currencyType = "vials", value = 1 }, coin);
            Assert.Equal((int)State.Vials, animator.GetInteger("EndState"));
        }
    }
}
