/*
 * Exercises a meeting's vote card. Votes added to the card show its voted panel, and the panel is
 * sized from a table of grid layouts ordered from most votes down. A timed reveal picks the layout
 * and later unpauses the gameplay manager's secondary timer, a round reset empties the card, and
 * the name label reads "You" on the local player's own card. The constructor registers a card
 * player and a local player in static registries and builds the card from a prefab. xUnit builds a
 * new instance for every test, and Dispose removes those entries and destroys the objects, so each
 * test starts from the same clean card.
 */
using System;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.VotingHandlers;
using Objects;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.Handlers
{
    public class VotePrefabHandlerTests : IDisposable
    {
        private readonly VotePrefabHandler card;
        private readonly PlayerController player, me;
        private readonly GridLayoutGroup votedPanel;

        /// <summary>A meeting's vote card for a player in the game, with its grid layouts from most votes down.</summary>
        public VotePrefabHandlerTests()
        {
            player = new GameObject("player").AddComponent<PlayerController>();
            player.Nickname = "Honker";
            // The card is later given this same key through SetPlayerId, and it resolves its
            // player and the "Honker" nickname through this registry.
            PlayableEntity.PlayableEntities["card-player"] = player;
            me = new GameObject("me").AddComponent<PlayerController>();
            // The private id is set through the reflection helper to "me", the key used in the
            // controller registry and in the last test's SetPlayerId.
            Fields.Set(me, "id", "me");
            me.IsLocal = true;
            PlayerController.PlayerControllers["me"] = me;
            card = UIParts.Prefab<VotePrefabHandler>("vote card");
            votedPanel = card.GetVotedPanel();
            // The tests read this LayoutElement's minWidth, which they expect to equal the chosen
            // layout's maskBottomSize, or 0 after a reset.
            votedPanel.gameObject.AddComponent<LayoutElement>();
            ((Button)Fields.Get(card, "voteButton")).gameObject.AddComponent<AnimatedButton>().gameObject.AddComponent<Image>();
            // The tests expect a vote count to pick the first layout whose minNumberOfPlayers it
            // reaches. For example, 2 votes reach only the third entry (40×40, 30), 5 reach the
            // second (20×20, 60) and 8 reach the first (10×10, 90).
            Fields.Set(card, "votedPrefabGridLayouts", new[]
            {
                new VotePrefabHandler.VotedPrefabGridLayout { minNumberOfPlayers = 7, cellSize = new Vector2(10, 10), maskBottomSize = 90 },
                new VotePrefabHandler.VotedPrefabGridLayout { minNumberOfPlayers = 5, cellSize = new Vector2(20, 20), maskBottomSize = 60 },
                new VotePrefabHandler.VotedPrefabGridLayout { minNumberOfPlayers = 1, cellSize = new Vector2(40, 40), maskBottomSize = 30 }
            });
            card.SetPlayerId("card-player");
            card.gameObject.SetActive(true);
            // The display is reset after the card is made active, so every test begins with an
            // empty panel.
            card.ResetDisplay();
        }

        public void Dispose()
        {
            PlayableEntity.PlayableEntities.Remove("card-player");
            PlayerController.PlayerControllers.Remove("me");
            Object.DestroyImmediate(me.gameObject);
            Object.DestroyImmediate(card.gameObject);
            Object.DestroyImmediate(player.gameObject);
        }

        [Fact]
        public void VotesAgainstAPlayerShowOnItsCardSizedByTheLayoutForThatManyVotes()
        {
            // With no votes yet, a frame must leave the voted panel hidden.
            EngineLoop.RunFrame();
            Assert.False(votedPanel.gameObject.activeSelf);

            card.GetVoted("voter-a");
            card.GetVoted("voter-b");
            EngineLoop.RunFrame();

            Assert.True(votedPanel.gameObject.activeSelf);
            Assert.True(((GameObject)Fields.Get(card, "hasVotedImage")).activeSelf);
            // Two votes fall below 5 and 7, so only the last layout applies: 40×40 cells and a
            // width of 30.
            Assert.Equal(new Vector2(40, 40), votedPanel.cellSize);
            Assert.Equal(30f, votedPanel.GetComponent<LayoutElement>().minWidth);
            Assert.True(card.WasVotedBy("voter-b"));

            // The ids "voter-0" to "voter-5" differ from "voter-a" and "voter-b", so the count
            // becomes 8, which reaches the minimum of 7 and selects the first layout.
            for (int i = 0; i < 6; i++) card.GetVoted("voter-" + i);
            EngineLoop.RunFrame();
            Assert.Equal(new Vector2(10, 10), votedPanel.cellSize);
            Assert.Equal(90f, votedPanel.GetComponent<LayoutElement>().minWidth);
        }

        [Fact]
        public void TheRevealPicksTheGridByVoteCountAndUnpausesTheMeetingTimerWhenTheTimeIsUp()
        {
            var gameplay = new GameObject("gameplay").AddComponent<global::Managers.GameplayManager>();
            // The timer starts paused so that the reveal's unpausing can be seen.
            gameplay.isSecondaryTimerPaused = true;
            for (int i = 0; i < 5; i++) card.GetVoted("voter-" + i);
            EngineLoop.RunFrame();

            // Five votes reach minimum 5, so the layout is applied at once. At 0.3 s, before the
            // 0.5 s reveal time, the timer is still paused; by 0.6 s it is running.
            card.DisplayVotedPanel(0.5f);
            Assert.Equal(new Vector2(20, 20), votedPanel.cellSize);
            Frames.Wait(0.3f);
            Assert.True(gameplay.isSecondaryTimerPaused);
            Frames.Wait(0.3f);

            Assert.False(gameplay.isSecondaryTimerPaused);
            // This manager was made by the test itself, and Dispose does not destroy it.
            Object.DestroyImmediate(gameplay.gameObject);
        }

        [Fact]
        public void ANewRoundClearsTheVotesAndTheCardRedrawsEmpty()
        {
            card.GetVoted("voter-a");
            card.SetHasVoted();
            EngineLoop.RunFrame();

            // RoundReset clears both the votes and the hasVoted flag. A minWidth of 0 shows that
            // the mask width is cleared too, rather than left at the previous layout's value.
            card.RoundReset();
            EngineLoop.RunFrame();

            Assert.Equal(0, card.GetVoteCount());
            Assert.False(card.hasVoted);
            Assert.False(votedPanel.gameObject.activeSelf);
            Assert.Equal(0f, votedPanel.GetComponent<LayoutElement>().minWidth);
        }
    
        [Fact]
        public void TheCardNamesItsPlayerAndTheLocalPlayersOwnCardReadsYou()
        {
            card.UpdateVoteDisplay();
            Assert.Equal("Honker", card.playerName.text);

            // Pointing the card at the local player's id changes the label from the player's
            // nickname to "You".
            card.SetPlayerId("me");
            card.UpdateVoteDisplay();
            Assert.Equal("You", card.playerName.text);
        }
    }
}
