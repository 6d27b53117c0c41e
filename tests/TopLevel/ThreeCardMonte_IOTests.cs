/*
 * Opens the three-card monte panel in séance mode and checks its first second. A PanelKit builds
 * three clickable cards on the panel. The queen, face-down, and other card sprites are injected as
 * distinct pictures so each assertion can tell them apart. The static PanelController.inSeance
 * flag is set before opening and reset in a finally block, because it would otherwise stay set for
 * every later test.
 */
using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class ThreeCardMonte_IOTests
    {
        [Fact]
        public void OpenedInASeanceTheQueenIsShownOnItsCardAndTheCardsStartSwapping()
        {
            // The kit is disposed at the end of the test, taking the objects it built with it.
            using var kit = new PanelKit();
            var panel = kit.Panel<ThreeCardMonte_IO>(out var go);
            var cards = Enumerable.Range(0, 3).Select(i =>
            {
                var card = kit.Image("card " + i, go.transform);
                // The cards sit at x = -300, 0 and 300, so cards[1] is the middle one.
                card.rectTransform.localPosition = new Vector3(-300 + 300 * i, 0);
                kit.Add<Button>("button", card.transform);
                card.gameObject.AddComponent<GamepadCursorSelectable>();
                return card;
            }).ToArray();
            Sprite queen = Parts.Picture(), faceDown = Parts.Picture();
            Set(panel, "cards", cards.ToArray());
            Set(panel, "TwoOfHearts", Parts.Picture());
            Set(panel, "TenOfSpades", Parts.Picture());
            Set(panel, "QueenSprite", queen);
            Set(panel, "FaceDownSprite", faceDown);
            // Rest positions are recorded before the panel opens, so any move after opening shows
            // that the cards have started swapping.
            var places = cards.Select(c => c.rectTransform.localPosition).ToArray();
            PanelController.inSeance = true;
            try
            {
                go.SetActive(true);
                Frames.Wait(1f);

                // The queen is the middle card (cards[1]); the others lie face down.
                Assert.Equal(queen, cards[1].sprite);
                Assert.Equal(faceDown, cards[0].sprite);
                // It is enough for one of the three cards to have left its starting place.
                Assert.Contains(Enumerable.Range(0, 3), i => cards[i].rectTransform.localPosition != places[i]);
                kit.NoErrors();
            }
            finally
            {
                PanelController.inSeance = false;
            }
        }
    }
}
