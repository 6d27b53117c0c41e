/*
 * Tests the meeting transition screen. The constructor builds a game manager, chat and writing
 * handlers on one HUD object, then a voting handler with its fade canvas group and panel. It also
 * builds the screen with its animator, ripple, canvas groups, ejection animator and one jail line,
 * and Dispose destroys these objects. The tests cover a tie ejection, fading the vote panel,
 * fade-in held back by caution, overlays built from vote cards, an overlay's name indication, and
 * the task-farming podium offline and inside a room.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.TransitionHandlers;
using Handlers.GameHandlers.VotingHandlers;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.Handlers
{
    /// <summary>
    /// xUnit builds a fresh instance for every test, so each test gets new objects and Dispose
    /// tears them down afterwards.
    /// </summary>
    public class TransitionScreenTests : IDisposable
    {
        private readonly TransitionScreen screen;
        private readonly VotingHandler voting;
        private readonly Animator animator;
        private readonly GameObject hud;

        /// <summary>The match's transition screen with its background, flash and ejection screen, and the meeting's voting handler.</summary>
        public TransitionScreenTests()
        {
            hud = new GameObject("hud");
            hud.AddComponent<global::Managers.GameManagers.GameManager>();
            hud.AddComponent<ChatHandler>().chatButton = new GameObject("chat button");
            // The chat button is parented under the HUD, so destroying the HUD in Dispose removes
            // it too.
            hud.GetComponent<ChatHandler>().chatButton.transform.SetParent(hud.transform);
            hud.AddComponent<WritingMinigameHandler>();
            voting = new GameObject("voting").AddComponent<VotingHandler>();
            voting.transitionScreenVoteCanvasGroup = voting.gameObject.AddComponent<CanvasGroup>();
            Fields.Set(voting, "votingPanel", new GameObject("voting panel"));
            screen = UIParts.Prefab<TransitionScreen>("transition screen");
            animator = screen.gameObject.AddComponent<Animator>();
            Fields.Set(screen, "rippleEffect", screen.gameObject.AddComponent<RippleEffect>());
            ((Image)Fields.Get(screen, "fullBGImage")).gameObject.AddComponent<CanvasGroup>();
            ((Component)Fields.Get(screen, "emergencyFlash")).gameObject.AddComponent<CanvasGroup>();
            ((GameObject)Fields.Get(screen, "ejectionScreen")).AddComponent<Animator>();
            Fields.Set(screen, "jailStrings", new[] { "jail" });
            // Each array holds one entry, and the tie test expects the ejection text to equal this
            // translation key entry.
            Fields.Set(screen, "jailStringsTranslationKeys", new[] { "Nobody was ejected." });
            screen.gameObject.SetActive(true);
        }

        public void Dispose()
        {
            // The voting panel is a separate root object, so it is destroyed on its own.
            Object.DestroyImmediate((GameObject)Fields.Get(voting, "votingPanel"));
            Object.DestroyImmediate(voting.gameObject);
            Object.DestroyImmediate(hud);
            Object.DestroyImmediate(screen.gameObject);
        }

        [Fact]
        public void ATieClosesTheVotingPanelAndTypesOutAJailLine()
        {
            // The voting panel is expected to close at once, before any wait.
            screen.EjectionScreen(true);

            Assert.False(((GameObject)Fields.Get(voting, "votingPanel")).activeSelf);
            // Five seconds give the line time to be typed out in full.
            Frames.Wait(5f);
            Assert.Equal("Nobody was ejected.", ((TMPro.TextMeshProUGUI)Fields.Get(screen, "ejectionText")).text);
        }
    
        [Fact]
        public void TheVoteFadesInAndFadingOutClearsItsPlayers()
        {
            // With a duration of 0.5, each 0.75 second wait below runs past the end of a fade.
            Fields.Set(screen, "duration", 0.5f);
            var parent = new GameObject("vote players");
            new GameObject("shown player").transform.SetParent(parent.transform);
            Fields.Set(voting, "transitionScreenPlayersParent", parent.transform);

            screen.FadeVotingPanel(true);
            // Right after the call the vote group is still at zero alpha.
            Assert.Equal(0f, voting.transitionScreenVoteCanvasGroup.alpha);
            Frames.Wait(0.75f);
            Assert.Equal(1f, voting.transitionScreenVoteCanvasGroup.alpha);

            screen.FadeVotingPanel(false);
            Frames.Wait(0.75f);
            Assert.Equal(0f, voting.transitionScreenVoteCanvasGroup.alpha);
            // Fading out also removes the player objects under the transition players parent, so
            // the one added above is gone.
            Assert.Equal(0, parent.transform.childCount);
            Object.DestroyImmediate(parent);
        }

        [Fact]
        public void FadingInWaitsWhileCautionIsOnButFadingOutDoesNot()
        {
            var mic = new GameObject("mic").AddComponent<MicrophoneHandler>();
            screen.SetCaution(true);

            screen.FadeIn();
            // While caution is on, FadeIn does not set the animator's State to the FadeIn hash.
            Assert.NotEqual(Animator.StringToHash("FadeIn"), animator.GetInteger("State"));
            screen.FadeOut();
            // FadeOut sets its state even with caution on.
            Assert.Equal(Animator.StringToHash("FadeOut"), animator.GetInteger("State"));

            screen.SetCaution(false);
            screen.FadeIn();
            // Once caution is off, the same FadeIn goes through.
            Assert.Equal(Animator.StringToHash("FadeIn"), animator.GetInteger("State"));
            Object.DestroyImmediate(mic.gameObject);
        }

        [Fact]
        public void EachPlayerGetsAnOverlayRegisteredUnderTheCardThatNamesIt()
        {
            // Each player gets its id and is registered in the static PlayableEntities table,
            // which finally clears again.
            var players = new[] { "p1", "p2" }.Select(id =>
            {
                var player = new GameObject(id).AddComponent<PlayerController>();
                Fields.Set(player, "id", id);
                PlayableEntity.PlayableEntities[id] = player;
                return player;
            }).ToArray();
            var card = UIParts.Prefab<VotePrefabHandler>("card");
            // The card names p1 but is filed under p2 in allVotes, so the test can tell whether
            // overlays are keyed by the card's player or by the dictionary key.
            card.SetPlayerId("p1");
            card.playerName.text = "Honker";
            voting.allVotes["p2"] = new List<VotePrefabHandler> { card };
            var overlay = UIParts.Prefab<TransitionOverlayHandler>("overlay prefab");
            screen.overlayPrefab = overlay;
            try
            {
                screen.GenerateOverlays();

                var parent = ((GameObject)Fields.Get(screen, "overlayParent")).transform;
                // Two overlays, one for each of the two players, end up under overlayParent.
                Assert.Equal(2, parent.childCount);
                TransitionOverlayHandler shown = voting.overlayDictionary["p1"];
                // The overlay's voted name comes from the card's player name text.
                Assert.Equal("Honker", shown.VotedName);
                Assert.Same(players[0], shown.player);
                // No overlay is filed under p2, although p2 is the key holding the card.
                Assert.False(voting.overlayDictionary.ContainsKey("p2"));
            }
            finally
            {
                foreach (var player in players)
                {
                    PlayableEntity.PlayableEntities.Remove(player.Id);
                    Object.DestroyImmediate(player.gameObject);
                }
                Object.DestroyImmediate(card.gameObject);
                Object.DestroyImmediate(overlay.gameObject);
            }
        }
    
        [Fact]
        public void AnOverlayShowsItsPlayersNameOnlyWhileItsIndicationIsOn()
        {
            var player = new GameObject("player").AddComponent<PlayerController>();
            player.Nickname = "Honker";
            var body = player.gameObject.AddComponent<SpriteRenderer>();
            body.sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            // The body sprite goes into the player's sprite-component table, which the overlay is
            // expected to copy from.
            Fields.Set(player, "playerSpriteComponentsTable", new SerializableDictionary<PlayableEntity.PlayerSpriteComponents, SpriteRenderer>
                { { PlayableEntity.PlayerSpriteComponents.Body, body } });
            var overlay = UIParts.Prefab<TransitionOverlayHandler>("overlay");
            overlay.canvasGroup.interactable = false;
            overlay.gameObject.SetActive(true);
            overlay.player = player;
            // One frame runs with the indication off, and the alpha stays at 0.
            EngineLoop.RunFrame();
            Assert.Equal(0f, overlay.canvasGroup.alpha);

            overlay.SetVisualIndication(true);
            EngineLoop.RunFrame();
            // After turning the indication on and running one frame, the overlay shows the
            // nickname and the body sprite at an alpha of 1.
            Assert.Equal("Honker", overlay.name.text);
            Assert.Same(body.sprite, overlay.goose.sprite);
            Assert.Equal(1f, overlay.canvasGroup.alpha);

            overlay.SetVisualIndication(false);
            EngineLoop.RunFrame();
            // Turning the indication off drops the alpha back to 0 within one frame.
            Assert.Equal(0f, overlay.canvasGroup.alpha);
            Object.DestroyImmediate(overlay.gameObject);
            Object.DestroyImmediate(player.gameObject);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)] // the recap viewed while in an online room
        public void ATaskFarmingIntroWithFourPlayersFillsThePodiumsThreePlaces(bool online)
        {
            // In the online case a room is created, so the podium runs while connected; finally
            // disconnects it.
            if (online)
            {
                Photon.Pun.PhotonNetwork.ConnectToRegion("eu");
                Photon.Pun.PhotonNetwork.CreateRoom("recap");
            }
            var replay = new GameObject("replay");
            var recap = replay.AddComponent<global::Managers.ReplayGameManager>();
            recap.inRecap = true;
            replay.AddComponent<ColorDictionaryHolder>().colors.Add(null);
            var progression = new GardenGnomeSO.GardenGnomeProgression();
            // A fresh progression entry is added to the shared GardenGnomeSO instance and removed
            // in finally, because that instance outlives the test.
            GardenGnomeSO.Instance.gardenGnomeProgressionMatch.Add(progression);
            var tasks = new Dictionary<string, Dictionary<byte, int>>();
            // Four replay players, p0 to p3, each with an empty task dictionary, so nobody has any
            // tasks counted.
            for (int i = 0; i < 4; i++)
            {
                new GameObject("p" + i, typeof(ReplayPlayerHandler)).transform.SetParent(replay.transform);
                replay.transform.GetChild(i).GetComponent<ReplayPlayerHandler>().playerData.uid = "p" + i;
                tasks["p" + i] = new Dictionary<byte, int>();
            }
            foreach (var place in new[] { "FirstPlace", "SecondPlace", "ThirdPlace" })
                ((Component)Fields.Get(screen, place)).gameObject.AddComponent<Animator>();
            try
            {
                screen.TaskFarmingSpotLightScreen(true, global::RoleType.Crewmate, tasks);
                // With no tasks recorded, third place shows "0" as its XP text.
                Assert.Equal("0", ((TransitionPlayerHandler)Fields.Get(screen, "ThirdPlace")).currentXp.text);
            }
            finally
            {
                if (online) Photon.Pun.PhotonNetwork.Disconnect();
                recap.inRecap = false;
                GardenGnomeSO.Instance.gardenGnomeProgressionMatch.Remove(progression);
                Object.DestroyImmediate(replay);
            }
        }
    }
}
