/*
 * Sends tutorial game mode events straight into the events handler, with the manager as its owner,
 * and checks what each event sets up. The first test builds a game manager with a sandbox walker,
 * the in-game UI and a tutorial setup with random eggs, then plays the guide script once with two
 * true flags and once with two false ones. The second test starts goose voting and toggles a
 * duck's highlight by its unique id. Each test destroys what it made and removes any player it put
 * into the shared entity table.
 */
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.GameManagers;
using UnityEngine;
using Xunit;
using static Tests.Fields;
using Guide = Managers.GameManagers.TutorialManager.TutorialClippy;

namespace Tests.TopLevel
{
    public class TutorialEventsTests
    {
        [Fact]
        public void TheGuidesScriptStartsItAtTheIntroductionSendsTheWalkersOnAndAFalseFlagSendsItAway()
        {
            var game = new GameObject("game").AddComponent<GameManager>();
            var walker = game.gameObject.AddComponent<SandboxWalker>();
            var ui = new GameObject("ui").AddComponent<InGameUI>();
            ui.CustomText = ui.gameObject.AddComponent<CustomInGameText>();
            var manager = new GameObject("tutorial").AddComponent<TutorialManager>();
            var setup = ScriptableObject.CreateInstance<GameModeSetup_Tutorial>();
            // With random eggs on, the guide's script is expected to hold the random eggs line
            // between the introduction and the round end.
            setup.RandomiseEggs = true;
            Set(manager, "setup", setup);
            var events = new TutorialEvents { Owner = manager };
            try
            {
                // Two true flags are expected to start the guide at its introduction and move the
                // walker on to waypoint 18.
                events.OnGameModeEventReceive(ETutorialEvent.PLAY_CLIPPY_SCRIPT, new object[] { true, true });
                Guide guide = manager.clippyInstance;
                Assert.Equal(Guide.EGuideState.Introduction, guide.GuideState);
                Assert.Equal(new[] { "TUTORIAL/CLIPPY/Introduction", "TUTORIAL/CLIPPY/RANDOM_EGGS", "TUTORIAL/CLIPPY/END_ROUND" }, guide.Lines);
                Assert.Equal(18, walker.CurrentWaypoint);

                // Set beforehand so the false call can be seen to clear it.
                manager.MoveThroughDialogue = true;
                // Two false flags are expected to dismiss the guide, empty its lines and stop the
                // dialogue advance.
                events.OnGameModeEventReceive(ETutorialEvent.PLAY_CLIPPY_SCRIPT, new object[] { false, false });
                Assert.False(guide.IsAlive);
                Assert.Empty(guide.Lines);
                Assert.False(manager.MoveThroughDialogue);
            }
            finally
            {
                Object.DestroyImmediate(manager.gameObject);
                Object.DestroyImmediate(ui.gameObject);
                Object.DestroyImmediate(game.gameObject);
            }
        }

        [Fact]
        public void VotingWithoutAClonedSceneStartsATwentySecondRoundAndTheDuckHighlightFollowsItsFlag()
        {
            var manager = new GameObject("tutorial").AddComponent<TutorialManager>();
            var events = new TutorialEvents { Owner = manager };
            var duck = Frames.Inactive("duck").AddComponent<PlayerController>();
            // The duck is put into the shared entity table so the highlight event can find it; the
            // finally block removes it again.
            PlayableEntity.PlayableEntities["duck"] = duck;
            try
            {
                // A voting start with the argument 1 is expected to put the round on with twenty
                // seconds on its clock.
                events.OnGameModeEventReceive(ETutorialEvent.GOOSE_TUTORIAL_VOTING_START, new object[] { 1 });
                Assert.Equal(RoundManager.ERoundState.RoundOn, manager.Rounds.RoundState);
                Assert.Equal(20f, manager.Rounds.CurrentRoundTime);

                // The second argument is the highlight flag: true turns the duck's looking outline
                // on and false turns it off again.
                events.OnGameModeEventReceive(ETutorialEvent.DUCK_TUTORIAL_HIGHLIGHT_GOOSE, new object[] { duck.UniqueId, true, 1 });
                Assert.True(duck.VisualManager.IsLookingOutline);
                events.OnGameModeEventReceive(ETutorialEvent.DUCK_TUTORIAL_HIGHLIGHT_GOOSE, new object[] { duck.UniqueId, false, 1 });
                Assert.False(duck.VisualManager.IsLookingOutline);
            }
            finally
            {
                PlayableEntity.PlayableEntities.Remove("duck");
                Object.DestroyImmediate(duck.gameObject);
                Object.DestroyImmediate(manager.gameObject);
            }
        }
    }
}
