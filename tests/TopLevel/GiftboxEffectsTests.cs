/*
 * Builds the gift menu in code and drives GiftboxEffects through viewing, revealing and refreshing
 * gifts. Box assembles the hierarchy while inactive: it wires the card handler, panel, navigation
 * helper, particle systems, one type mapping and one colour set, then activates it. Gift adds a
 * FriendGiftUI entry under the box's entry parent. CleanUp undoes the shared state these tests
 * touch: the static opened-panels list, the inventory and the currency balances.
 */
using Assets.Scripts.Objects;
using Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class GiftboxEffectsTests
    {
        /// <summary>The gift menu as the scene holds it: the gift list panel, the gift card and the box with its effects.</summary>
        static GiftboxEffects Box(GiftboxEffects.GiftboxEffectColors colors)
        {
            var go = Frames.Inactive("gifts");
            go.AddComponent<CanvasGroup>();
            var box = go.AddComponent<GiftboxEffects>();
            // The card comes from GachaCardHandlerTests, and its loading object is switched off
            // before the box uses the card.
            var card = GachaCardHandlerTests.Card();
            card.transform.SetParent(go.transform);
            ((GameObject)Get(card, "loadingObj")).SetActive(false);
            Set(box, "cardHandler", card);
            // The panel name carries the instance id, so each box has a distinct name in the
            // static GenericUIHandler.openedPanels list; CleanUp removes the entry by that same
            // name.
            var panel = Parts.Child(box, "giftPanel" + go.GetInstanceID());
            panel.AddComponent<CanvasGroup>();
            Set(box, "giftPanelParent", panel.AddComponent<GenericUIHandler>());
            var nav = Parts.Child(box, "nav").AddComponent<GamepadNavHelper>();
            nav.cursorObject = Parts.Child(box, "cursor");
            Set(box, "gamepadNavHelper", nav);
            Parts.Fill(box);
            ((GameObject)Get(box, "openGiftCardParent")).SetActive(false);
            // The animator read back here is the object Fill assigned; its CanvasGroup is the one
            // whose alpha the reveal test watches.
            var animator = (Animator)Get(box, "openGiftAnimator");
            animator.gameObject.AddComponent<CanvasGroup>();
            animator.gameObject.AddComponent<Image>();
            Set(box, "giftParticleSystems", new[] { Parts.Child(box, "FX_Absorb").AddComponent<ParticleSystem>(), Parts.Child(box, "FX_Shockwave").AddComponent<ParticleSystem>() });
            // Only "holiday" is mapped, so any other giftableType, such as "lunar" in the second
            // test, falls outside the mapping and has no colour set.
            Set(box, "giftTypeMapping", new SerializableDictionary<string, GiftboxEffects.GiftType> { ["holiday"] = GiftboxEffects.GiftType.Holiday });
            Set(box, "giftboxEffectColors", new[] { colors });
            Set(box, "canvasGroupsToDisable", new CanvasGroup[0]);
            Parts.Child(box, "menuCursor").AddComponent<CursorController>();
            go.SetActive(true);
            return box;
        }

        /// <summary>
        /// One colour set for the Holiday type. The reveal test checks its nameColor on the to-text
        /// and its absorbColor as the start colour of the first particle system.
        /// </summary>
        static GiftboxEffects.GiftboxEffectColors Holiday => new GiftboxEffects.GiftboxEffectColors
        {
            giftType = GiftboxEffects.GiftType.Holiday, nameColor = Color.red, friendNameColor = Color.green, animationIndexesToInclude = new[] { 0, 1 },
            absorbColor = Color.blue, shockwaveColor = Color.cyan, shineColor = Color.yellow, openAnim = "Open", waitTime = 0.3f, cardSprite = Parts.Picture(),
        };

        static FriendGiftUI Gift(GiftboxEffects box, string giftType, string type, string id)
        {
            var entry = Parts.Child((Transform)Get(box, "friendGiftUIParent"), "entry").AddComponent<FriendGiftUI>();
            entry.Data = new FriendGiftUI.GiftData { sender = "Honk", receiver = "Me", giftMessage = "for you", giftableType = giftType, offerUnlockable = new OfferUnlockable { Type = type, id = id } };
            return entry;
        }

        static void CleanUp(GiftboxEffects box)
        {
            // The entry must be removed from openedPanels before the object is destroyed, because
            // its key is read from the live handler's name.
            GenericUIHandler.openedPanels.Remove(((GenericUIHandler)Get(box, "giftPanelParent")).name);
            Object.DestroyImmediate(box.gameObject);
            DataManager.Inventory.Clear();
            Conversion.Instance.Balances.Clear();
        }

        [Fact]
        public void AReceivedCurrencyGiftIsShownOnItsCardAndItsRevealGrantsThirtyAndRemovesTheEntry()
        {
            var box = Box(Holiday);
            var gift = Gift(box, "holiday", "ingame_currency01", "currency_star_bits");
            var openButton = (Button)Get(box, "openGiftButton");
            var effects = (CanvasGroup)((Animator)Get(box, "openGiftAnimator")).GetComponent<CanvasGroup>();
            try
            {
                box.OpenGiftsPanel();
                Assert.True(box.IsOpen());
                box.ViewCard(gift, false);
                Frames.Wait(0.05f);
                Assert.True(gift.Data.isRead);
                Assert.Equal("Honk", ((TMP_Text)Get(box, "friendNameFromText")).text);
                Assert.Equal(Color.red, ((TMP_Text)Get(box, "toText")).color);
                Assert.Equal(ACTools.HexToColor("3A843C"), ((GachaCardHandler)Get(box, "cardHandler")).CardOKButtonColor);
                Assert.False(((Button)Get(box, "equipButton")).gameObject.activeSelf);

                box.OpenGiftReveal();
                Frames.Wait(0.05f);
                var absorb = ((ParticleSystem[])Get(box, "giftParticleSystems"))[0];
                Assert.True(absorb.isPlaying);
                Assert.Equal(Color.blue, absorb.main.startColor.color);
                Assert.False(openButton.interactable);
                Frames.Wait(0.8f);
                // Unity overloads == for components, so gift == null turns true once the entry is
                // destroyed. The timeline after OpenGiftReveal: at 0.85 s the entry still exists;
                // by 1.15 s it is gone and the rewards are granted.
                Assert.True(gift != null);

                Frames.Wait(0.3f);
                Assert.True(gift == null);
                Assert.Equal(30, DataManager.Inventory[InventoryType.Stardust]);
                Assert.Equal(30, Conversion.Instance.Balances[StoreLoader.StarBitsProduct]);
                // The effects group has faded to alpha 0 by the time the rewards land;
                // CloseGiftReveal brings it back to 1.
                Assert.Equal(0f, effects.alpha);

                box.CloseGiftReveal(true);
                Assert.True(openButton.interactable);
                Assert.Equal(1f, effects.alpha);
                Assert.False(absorb.isPlaying);
            }
            finally { CleanUp(box); }
        }

        [Fact]
        public void AGiftOfAnUnmappedKindLeavesTheCardAsItIsAndRefreshingIsIgnoredForOneAndAHalfSeconds()
        {
            var box = Box(Holiday);
            var gift = Gift(box, "lunar", "bauble01", "bauble_heartqueen_01");
            try
            {
                box.ViewCard(gift, false);
                Frames.Wait(0.05f);
                Assert.Equal("", ((TMP_Text)Get(box, "friendNameFromText")).text);
                Assert.True(((Button)Get(box, "equipButton")).gameObject.activeSelf);

                // The first refresh removes the viewed entry and opens a window in which
                // InAnimationOrRefreshing is true. A second refresh inside that window leaves the
                // new entry alone, and after 1.5 s more the flag has cleared.
                box.RefreshGifts();
                Frames.Wait(0.05f);
                Assert.True(gift == null);
                Assert.True(box.InAnimationOrRefreshing());
                var later = Gift(box, "holiday", "bauble01", "b");
                box.RefreshGifts();
                Frames.Wait(0.05f);
                Assert.True(later != null);
                Frames.Wait(1.5f);
                Assert.False(box.InAnimationOrRefreshing());
            }
            finally { CleanUp(box); }
        }
    }
}
