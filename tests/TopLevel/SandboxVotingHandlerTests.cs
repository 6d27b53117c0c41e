/*
 * Sets up a sandbox meeting under one root and checks how the sandbox voting handler works with
 * the voting manager, both on each fixed step and through the vote buttons. The handler's object
 * is activated only after all its private fields are wired. Destroying the root at the end removes
 * every object made here. Voting events are counted or captured to see how often the manager
 * skipped or sent votes.
 */
using Managers.GameManagers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class SandboxVotingHandlerTests
    {
        /// <summary>
        /// The button's own Image is set as its target graphic, so its color can be read later.
        /// </summary>
        static Button NewButton(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            var button = go.AddComponent<Button>();
            button.image = go.AddComponent<Image>();
            return button;
        }

        static Image NewImage(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go.AddComponent<Image>();
        }

        /// <summary>A sandbox match in its meeting: the game, the sandbox mode, the voting manager and the panel's handler.</summary>
        static (GameManager game, VotingManager voting, SandboxVotingHandler handler, GameObject root) Meeting()
        {
            var root = new GameObject("meeting");
            var game = root.AddComponent<GameManager>();
            // The game manager is put straight into voting, so the meeting is already under way.
            game.gameState = GameManager.GameState.Voting;
            root.AddComponent<SandboxManager>();
            var voting = root.AddComponent<VotingManager>();
            // Components on an inactive object do not wake until it is activated, so the handler
            // is wired here and woken last.
            var go = Frames.Inactive("sandbox voting");
            go.transform.SetParent(root.transform);
            var handler = go.AddComponent<SandboxVotingHandler>();
            var parts = new GameObject("sandbox components");
            parts.transform.SetParent(root.transform);
            // The sandbox controls start hidden, so seeing them active later shows that the
            // handler turned them on.
            parts.SetActive(false);
            Set(handler, "sandboxComponentParent", parts);
            foreach (string name in new[] { "skipMeetingPhase", "toggleMeetingTimer", "skipAllVoteButton", "selfVoteButton", "nextEntityButton", "prevEntityButton" })
                Set(handler, name, NewButton(root, name));
            foreach (string name in new[] { "skipAllVoteShadow", "skipAllVoteHighlight", "selfVoteShadow", "selfVoteHighlight" })
                Set(handler, name, NewImage(root, name));
            Set(handler, "toggleTimerSprites", new[] { new Sprite(), new Sprite() });
            // The first color, gray, is the one the skip button takes when votes are turned off.
            Set(handler, "skipButtonColors", new[] { Color.gray, Color.white });
            voting.skipMeetingPhase = NewButton(root, "skip phase");
            go.SetActive(true);
            return (game, voting, handler, root);
        }

        [Fact]
        public void EachFixedStepTheMeetingTimerFollowsTheEntitySelectionAndTheSandboxControlsShowOnlyWhileSelecting()
        {
            var (_, voting, handler, root) = Meeting();
            int skips = 0;
            voting.PhaseSkipped += () => skips++;
            try
            {
                // No dummy geese and nobody alive: the phase is skipped once, which pauses the timer to select.
                EngineLoop.Run(3);
                Assert.Equal(1, skips);
                Assert.Equal(-1, voting.GetSkipMeetingVotes());
                Assert.True(voting.SelectingEntity);
                Assert.True(voting.IsTimerPaused());
                Assert.True(handler.IsSandboxComponentActive());

                // Entity selection is ended by hand: two steps later the timer runs again, the
                // controls hide and no further skip happens.
                voting.SelectingEntity = false;
                EngineLoop.Run(2);
                Assert.False(voting.IsTimerPaused());
                Assert.False(handler.IsSandboxComponentActive());
                Assert.Equal(1, skips);
            }
            finally
            {
                Object.DestroyImmediate(root);
            }
        }

        [Fact]
        public void TheSkipAndSelfVotesGoToTheSkipEntryAndTurningVotesOffFallsBackToNone()
        {
            var (_, voting, handler, root) = Meeting();
            System.Collections.Generic.IReadOnlyDictionary<string, int> sent = null;
            voting.VotesSent += votes => sent = votes;
            try
            {
                handler.SendSkipAllVote();
                Assert.Same(voting.skippingPhaseEntityInfo, VotingManager.LocalVote);
                // The sent tally counts the local vote under the skip key.
                Assert.Equal(1, sent["skip"]);

                handler.SetVoteButtonsInteractable(false);
                // Turning the buttons off moves the local vote to the none entry and sends it as a
                // fresh tally.
                Assert.Same(voting.noneEntityInfo, VotingManager.LocalVote);
                Assert.False(handler.GetSkipAllVoteButton().interactable);
                Assert.Equal(Color.gray, handler.GetSkipAllVoteButton().image.color);
                Assert.False(handler.GetSelfVoteHighlight().gameObject.activeSelf);
                Assert.Equal(1, sent["none"]);
            }
            finally
            {
                // The local vote is static, so it is cleared before the next test.
                VotingManager.LocalVote = null;
                Object.DestroyImmediate(root);
            }
        }
    }
}
