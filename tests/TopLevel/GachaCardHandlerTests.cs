/*
 * Checks how a gacha prize card sets itself up for each kind of prize. Card builds a card whose
 * goose part carries an Image and which has a default frame sprite. Sprites builds frame lists and
 * distinct fart and pet pictures. The first test serves a picture from a local HTTP listener to
 * check that a remote goose picture loads. The second reuses one card for several prizes and
 * checks that each setup, and ResetCard, leave nothing behind. Both tests destroy the
 * GachaLoadingController instance afterwards so its state does not carry into later tests.
 */
using System.Linq;
using System.Threading.Tasks;
using Assets.Scripts.Controllers.Menus.Gacha;
using Assets.Scripts.Objects;
using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class GachaCardHandlerTests
    {
        /// <summary>The prize card as its prefab holds it: every part a child, the goose part with its image.</summary>
        internal static GachaCardHandler Card()
        {
            var card = Frames.Inactive("card").AddComponent<GachaCardHandler>();
            Parts.Fill(card);
            ((GameObject)Get(card, "goose")).AddComponent<Image>();
            // defaultCard is the frame a prize that is not a duplicate shows, and the frame
            // ResetCard puts back.
            Set(card, "defaultCard", Parts.Picture());
            card.gameObject.SetActive(true);
            return card;
        }

        static OfferSpriteData Sprites()
        {
            var data = ScriptableObject.CreateInstance<OfferSpriteData>();
            // The chained assignment makes all three frame fields share one array of nine
            // pictures, so any rarity index used here, such as Rare or Epic, stays in range.
            data.basicPieceFrames = data.bannerFrames = data.playercardFrames = Enumerable.Range(0, 9).Select(_ => Parts.Picture()).ToArray();
            data.packSprites = Parts.Picture();
            // Tall and wide pictures tell fart and pet apart by reference and give them opposite
            // aspects; the second test checks preserveAspect on each.
            data.fart = Parts.Picture(2, 6);
            data.pet = Parts.Picture(6, 2);
            return data;
        }

        static T Part<T>(GachaCardHandler card, string name) => (T)Get(card, name);

        [Fact]
        public void ADuplicateGoosePrizeShowsTheGooseOnItsRarityFrameAndLoadsItsPictureFromItsAddress()
        {
            var card = Card();
            var sprites = Sprites();
            // Listen returns the listener and, through url, the base address that the prize's
            // remoteLink is built on.
            var server = LocalBackend.Listen(out string url);
            var picture = new Texture2D(3, 2);
            // Answers exactly one request with the encoded 3x2 texture and then closes the
            // response; the later 3x2 sprite rect shows that the card decoded this reply.
            var answered = Task.Run(() =>
            {
                var context = server.GetContext();
                byte[] png = picture.EncodeToJPG(100);
                context.Response.OutputStream.Write(png, 0, png.Length);
                context.Response.Close();
            });
            try
            {
                // cosmetics 1 is the goose prize; with the duplicate flag set, the Rare rarity
                // picks basicPieceFrames[Rare] as the frame.
                var prize = new GachaPrize { cosmetics = 1, rarity = EUnlockableTier.Rare, loadedItem = new UnlockableInfo { remoteLink = url + "/goose.png" } };
                card.SetupGachaCard(prize, sprites, true);
                Assert.Same(sprites.basicPieceFrames[(int)EUnlockableTier.Rare], Part<Image>(card, "frame").sprite);
                Assert.True(Part<GameObject>(card, "goose").activeSelf);
                Assert.True(Part<GameObject>(card, "gooseObj").activeSelf);
                // AllAssetsLoaded is already true here even though the picture is still being
                // fetched.
                Assert.True(card.AllAssetsLoaded);

                var gooseImage = Part<GameObject>(card, "goose").GetComponent<Image>();
                // RunUntil keeps frames running until the sprite appears and returns false if it
                // gives up, which fails the test.
                Assert.True(ServicesBackend.RunUntil(() => gooseImage.sprite != null));
                Assert.Equal(new Rect(0, 0, 3, 2), gooseImage.sprite.rect);
                Assert.Equal(Vector3.one, gooseImage.transform.localScale);
            }
            finally
            {
                // Closing the listener also ends the pending GetContext if no request ever
                // arrived.
                server.Close();
                Object.DestroyImmediate(card.gameObject);
                Object.DestroyImmediate(GachaLoadingController.Instance.gameObject);
            }
        }

        [Fact]
        public void EachKindOfPrizeShowsItsOwnPartAndAReusedCardKeepsNothingOfTheLastPrize()
        {
            var card = Card();
            var sprites = Sprites();
            // A fresh material lets the test tell by reference whether the card fell back to
            // DefaultInActiveMaterial.
            var missing = new Material(Shader.Find("UI/Default"));
            GachaLoadingController.Instance.DefaultInActiveMaterial = missing;
            try
            {
                // cosmetics 5 with value 40 shows "+40" and the pack sprite; since it is not a
                // duplicate, the frame is defaultCard and AllAssetsLoaded stays false.
                card.SetupGachaCard(new GachaPrize { cosmetics = 5, rarity = EUnlockableTier.Common, value = 40 }, sprites, false);
                Assert.Equal("+40", Part<TMP_Text>(card, "spriteText").text);
                Assert.Same(sprites.packSprites, Part<Image>(card, "packSprite").sprite);
                Assert.Same(Get(card, "defaultCard"), Part<Image>(card, "frame").sprite);
                Assert.False(card.AllAssetsLoaded);

                // The fart prize comes straight after the value prize on the same card, so the
                // cleared text and hidden spriteObj show that the old prize's part was reset.
                card.SetupGachaCard(new GachaPrize { cosmetics = 2, rarity = EUnlockableTier.Common }, sprites, false);
                Assert.Equal("", Part<TMP_Text>(card, "spriteText").text);
                Assert.False(Part<GameObject>(card, "spriteObj").activeSelf);
                Assert.True(Part<GameObject>(card, "fartObj").activeSelf);
                Assert.True(Part<Image>(card, "fart").preserveAspect);
                // The pet prize hides the fart part and, unlike fart, has preserveAspect off.
                card.SetupGachaCard(new GachaPrize { cosmetics = 3, rarity = EUnlockableTier.Common }, sprites, false);
                Assert.False(Part<Image>(card, "pet").preserveAspect);
                Assert.False(Part<GameObject>(card, "fartObj").activeSelf);

                // A duplicate player card keeps its rarity frame; one without a picture address shows the missing-item material.
                card.SetupGachaCard(new GachaPrize { cosmetics = 7, rarity = EUnlockableTier.Epic, loadedItem = new UnlockableInfo() }, sprites, true);
                Assert.Same(sprites.playercardFrames[(int)EUnlockableTier.Epic], Part<Image>(card, "frame").sprite);
                Assert.Same(missing, Part<Image>(card, "playerCard").material);
                // ResetCard must undo the fallback material and the rarity frame left by the
                // player-card prize.
                card.ResetCard();
                Assert.NotSame(missing, Part<Image>(card, "playerCard").material);
                Assert.Same(Get(card, "defaultCard"), Part<Image>(card, "frame").sprite);
            }
            finally
            {
                Object.DestroyImmediate(card.gameObject);
                Object.DestroyImmediate(GachaLoadingController.Instance.gameObject);
            }
        }
    }
}
