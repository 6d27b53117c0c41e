/*
 * Checks InGameCard.SetCard across three card kinds. A Blank card takes the blank sprite, with a
 * parts colour and a border colour picked by its random value and isColor flag. A Wild card takes
 * the wild sprite in white. A decal card clears the parts sprite and takes its decal and goose
 * sprites from the Inventory's mid-game lists.
 */
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class InGameCardTests
    {
        [Fact]
        public void ABlankOrWildCardIsTintedByItsRollAndAnArtCardShowsItsDecalAndGooseFromTheArchive()
        {
            var go = Frames.Inactive("card");
            var card = go.AddComponent<InGameCard>();
            card.border = Parts.Child(card, "border").AddComponent<SpriteRenderer>();
            card.decal = Parts.Child(card, "decal").AddComponent<SpriteRenderer>();
            card.goose = Parts.Child(card, "goose").AddComponent<SpriteRenderer>();
            card.parts = Parts.Child(card, "parts").AddComponent<SpriteRenderer>();
            (card.blankCard, card.wildCard) = (new Sprite(), new Sprite());
            var player = new GameObject("player").AddComponent<Inventory>();
            var decal = new ArchiveItemAsset { archiveSprite = new Sprite() };
            var goose = new ArchiveItemAsset { archiveSprite = new Sprite() };
            // The decal sits at index 3 and the goose at index 1, with nulls before them, so the
            // Same asserts pass only if Decal2 and goose 1 pick exactly those slots.
            Set(player, "midGameDecals", new List<ArchiveItemAsset> { null, null, null, decal });
            Set(player, "midGameGeese", new List<ArchiveItemAsset> { null, goose });
            go.SetActive(true);
            try
            {
                // A roll of 2 with isColor gives sunset glow parts and a white border; a roll of 0
                // without it gives winter peak parts and the standard button border.
                card.SetCard(new Card { card = Card.Decals.Blank, random = 2, isColor = true });
                Assert.Equal(global.clrSunsetGlow, card.parts.color);
                Assert.Same(card.blankCard, card.parts.sprite);
                Assert.Equal(global.clrPlayerWhite, card.border.color);
                card.SetCard(new Card { card = Card.Decals.Blank, random = 0 });
                Assert.Equal(global.clrWinterPeak, card.parts.color);
                Assert.Equal(global.clrStandardButton, card.border.color);

                card.SetCard(new Card { card = Card.Decals.Wild, random = 0 });
                Assert.Same(card.wildCard, card.parts.sprite);
                Assert.Equal(Color.white, card.parts.color);

                card.SetCard(new Card { card = Card.Decals.Decal2, goose = 1 });
                Assert.Same(decal.archiveSprite, card.decal.sprite);
                Assert.Same(goose.archiveSprite, card.goose.sprite);
                Assert.Null(card.parts.sprite);
                Assert.Equal(Color.clear, card.parts.color);
            }
            finally
            {
                Object.DestroyImmediate(go);
                Object.DestroyImmediate(player.gameObject);
            }
        }
    }
}
