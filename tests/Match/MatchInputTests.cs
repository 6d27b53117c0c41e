using Handlers.GameHandlers.TaskHandlers;
using Host;
using Managers.GameManagers;
using UnityEngine;
using Xunit;

namespace Tests.Match
{
    /// <summary>What a player does in a match, from the start, by input.</summary>
    public class MatchInputTests
    {
        [Fact]
        public void StartPressedTwiceStartsOnceAndWHeldWalksThePlayerUpThenASecondGameDealsTheTasksAfresh()
        {
            using var stage = new MatchStage();
            MatchStage.Press("<Mouse>/leftButton", MatchScene.StartButton);
            MatchStage.Press("<Keyboard>/enter");
            Assert.True(MatchStage.RunUntil(stage.Game.IsInGame, 300));
            for (int i = 0; i < 200; i++) EngineLoop.RunFrame();
            Assert.Equal(1, stage.Count("[MATCH] The game starts"));
            Assert.Single(stage.Local.GetComponent<EntityTaskComponent>().tasks);

            // Held one second, W walks the player up at its speed (3 a second), and it does not fall.
            Vector3 before = stage.Local.transform.position;
            MatchStage.Hold("<Keyboard>/w", 60);
            Vector3 walked = stage.Local.transform.position - before;
            Assert.InRange(walked.y, 2.5f, 3.5f);
            Assert.InRange(walked.x, -0.01f, 0.01f);
            for (int i = 0; i < 30; i++) EngineLoop.RunFrame();
            Assert.Equal(walked.y, (stage.Local.transform.position - before).y, 3);

            // The meeting ends the game (no duck); back in the lobby, a second game deals one task again.
            MatchStage.Press("<Mouse>/leftButton", MatchScene.EmergencyButton);
            Assert.True(MatchStage.RunUntil(() => stage.Game.gameState == GameManager.GameState.Voting, 600));
            MatchStage.Press("<Mouse>/leftButton", MatchScene.SkipVoteButton);
            Assert.True(MatchStage.RunUntil(stage.Game.IsInLobby, 1200));
            Assert.Empty(stage.Local.GetComponent<EntityTaskComponent>().tasks);
            stage.StartTheGame();
            Assert.Equal(2, stage.Count("[MATCH] The game starts"));
            Assert.Single(stage.Local.GetComponent<EntityTaskComponent>().tasks);
            Assert.True(stage.Errors.Count == 0, string.Join("\n", stage.Errors));
        }
    }
}
