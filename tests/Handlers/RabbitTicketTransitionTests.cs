/*
 * Builds a rabbit ticket sabotage transition for two players. The transition's non-public
 * PlayerCard array is filled through reflection, and the tests check what opening shows and how
 * players drop out. The constructor registers the players in the static PlayableEntity registry
 * under "rabbit-0" and "rabbit-1", and the tests open the transition with exactly those ids. xUnit
 * creates a new instance for each test, so Dispose runs after every test. It removes the
 * registrations and destroys the players, the hats and the transition, so no static entry outlives
 * the test.
 */
using System;
using System.Linq;
using System.Reflection;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.TransitionHandlers;
using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.Handlers
{
    public class RabbitTicketTransitionTests : IDisposable
    {
        private readonly RabbitTicketSabotageTransition transition;
        private readonly PlayerController[] players;
        /// <summary>
        /// Keeps each card's hat image so that tests can read its colour by player index and
        /// Dispose can destroy it.
        /// </summary>
        private readonly Image[] hats = new Image[2];

        /// <summary>The carnival's rabbit ticket transition with its two player cards and slot wheel, and two players.</summary>
        public RabbitTicketTransitionTests()
        {
            // Each player's id field is set to "rabbit-" plus its index, and the player is stored
            // under that same key. Dispose removes the entry by player.Id, which works only while
            // the two match.
            players = new[] { "Honker", "Waddler" }.Select((name, i) =>
            {
                var player = new GameObject(name).AddComponent<PlayerController>();
                player.Nickname = name;
                Fields.Set(player, "id", "rabbit-" + i);
                PlayableEntity.PlayableEntities["rabbit-" + i] = player;
                return player;
            }).ToArray();
            transition = UIParts.Prefab<RabbitTicketSabotageTransition>("rabbit transition");
            var wheel = new VerticalWheelSpin();
            // The wheel is told it can show four objects at once, and the spin uses the
            // exponential function.
            Fields.Set(wheel, "maxObjectsSeenAtOnce", 4);
            Fields.Set(transition, "wheelSpin", wheel);
            Fields.Set(transition, "spinFunction", new ExponentialSpinFunction());
            // PlayerCard is a non-public nested type, so each card is created with Activator and
            // its fields are filled by name. These names must match the type's field names
            // exactly, or GetField returns null and SetValue throws.
            Type cardType = typeof(RabbitTicketSabotageTransition).GetNestedType("PlayerCard", BindingFlags.NonPublic);
            // Array.CreateInstance gives a real PlayerCard[] rather than object[], so the array
            // matches the type of the transition's playerCards field.
            var cards = Array.CreateInstance(cardType, 2);
            for (int i = 0; i < 2; i++)
            {
                object card = Activator.CreateInstance(cardType);
                var go = new GameObject("card " + i, typeof(RectTransform));
                go.transform.SetParent(transition.transform);
                foreach (var part in new[] { "body", "eyes", "hat", "clothes" })
                    cardType.GetField(part).SetValue(card, new GameObject(part, typeof(RectTransform)).AddComponent<Image>());
                cardType.GetField("transform").SetValue(card, go.GetComponent<RectTransform>());
                hats[i] = (Image)cardType.GetField("hat").GetValue(card);
                cards.SetValue(card, i);
            }
            Fields.Set(transition, "playerCards", cards);
        }

        public void Dispose()
        {
            foreach (var player in players)
            {
                PlayableEntity.PlayableEntities.Remove(player.Id);
                Object.DestroyImmediate(player.gameObject);
            }
            foreach (var hat in hats) Object.DestroyImmediate(hat.gameObject);
            Object.DestroyImmediate(transition.gameObject);
        }

        [Fact]
        public void OpeningShowsThePlayersCardsAndClosesTheOpenPanelsWhenTheSlotStops()
        {
            // Registers a cosmetic with a 1x1 sprite and gives only the second player that hat, so
            // the two cards differ in the hat's colour.
            InfoManager.Get().RegisterCosmetic(new UnlockableInfo { id = "rabbit-hat", sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero) });
            players[1].Cosmetics = new CosmeticsData { Hat = "rabbit-hat" };
            var panel = new GameObject("open panel").AddComponent<CanvasGroup>();
            // Opens a canvas group with zero duration so it is already in UITransition.OpenGroups
            // before the transition starts.
            UITransition.OpenClose(panel, null, null, 0f, true, true, false, UITransition.LerpStyle.Linear);

            transition.OpenTransition(new[] { "rabbit-0", "rabbit-1" });

            Assert.True(transition.gameObject.activeSelf);
            // The title names the second player, Waddler, the one wearing the registered hat.
            Assert.Equal("Waddler", ((TextMeshProUGUI)Fields.Get(transition, "playerNameTitle")).text);
            // The card without a hat cosmetic gets a black hat at quarter alpha, while the card
            // with the cosmetic shows it in white.
            Assert.Equal(new Color(0, 0, 0, 0.25f), hats[0].color);
            Assert.Equal(Color.white, hats[1].color);
            // The panel is still open one second in. Six seconds later, seven in all, the slot has
            // stopped and the panel has been closed.
            Frames.Wait(1f);
            Assert.Contains(panel, UITransition.OpenGroups);
            Frames.Wait(6f);
            Assert.DoesNotContain(panel, UITransition.OpenGroups);
            Object.DestroyImmediate(panel.gameObject);
        }

        [Fact]
        public void APlayerWhoseBodyIsGoneLeavesTheTransitionWhichClosesWhenNobodyIsLeft()
        {
            transition.OpenTransition(new[] { "rabbit-0", "rabbit-1" });
            // Each character is parented under its player's object, which is the only link between
            // a body and its player that the test sets up.
            var characters = players.Select(p => new GameObject("character").AddComponent<PlayerCharacter>()).ToArray();
            for (int i = 0; i < 2; i++) characters[i].transform.SetParent(players[i].transform);

            // After the first body goes, the transition stays active with one player left. The
            // second removal leaves nobody, and the transition deactivates.
            transition.CorpseDestroyedDuringTransition(characters[0]);
            Assert.False(transition.HasTransitionPlayer(characters[0]));
            Assert.True(transition.gameObject.activeSelf);

            transition.CorpseDestroyedDuringTransition(characters[1]);
            Assert.False(transition.gameObject.activeSelf);
        }
    }
}
