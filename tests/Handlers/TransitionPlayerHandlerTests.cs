/*
 * Tests the transition screen's player portrait. Each test gets a fresh portrait from the
 * constructor, and Dispose destroys it. The constructor builds a bare object tree, sets the ghost
 * and body sprites and player info, then runs one frame. The tests cover how RefreshPlayer colours
 * and dresses the character and how showing the role turns it into a left-facing ghost. They also
 * cover how TasksCompleted chooses between the match's task counts and the score.
 */
using System;
using Handlers.GameHandlers;
using Handlers.GameHandlers.TransitionHandlers;
using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.Handlers
{
    public class TransitionPlayerHandlerTests : IDisposable
    {
        private readonly TransitionPlayerHandler shown;

        /// <summary>A player of the transition screen with its prefab's character holder, as Start finds it by path.</summary>
        public TransitionPlayerHandlerTests()
        {
            var go = new GameObject("transition player");
            foreach (var (path, type) in new[]
            {
                ("CharacterHolder/Images/Body/Body", typeof(Image)), ("CharacterHolder/Images/Bits/Bits", typeof(Image)),
                ("CharacterHolder/Images/Eyes/Eyes", typeof(Image)), ("CharacterHolder/Images/Hat/Hat", typeof(Image)),
                ("CharacterHolder/Images/Clothes/Clothes", typeof(Image)), ("CharacterHolder/nameTag", typeof(TextMeshProUGUI)),
                ("CharacterHolder/roleNameTag", typeof(TextMeshProUGUI)), ("CharacterHolder/roleIcon", typeof(Image)),
                ("CharacterHolder/taskAward/Text", typeof(TextMeshProUGUI)), ("CharacterHolder/CohortOnlyNumber/Text", typeof(TextMeshProUGUI)),
                ("CharacterHolder/deathAward/Image", typeof(Image))
            })
            {
                // Walks the path one segment at a time, reusing any child made by an earlier path
                // so shared prefixes such as CharacterHolder/Images are built once. The component
                // is then added to the last segment.
                Transform parent = go.transform;
                foreach (var part in path.Split('/'))
                {
                    Transform child = parent.Find(part) ?? new GameObject(part, typeof(RectTransform)).transform;
                    child.SetParent(parent);
                    parent = child;
                }
                parent.gameObject.AddComponent(type);
            }
            shown = go.AddComponent<TransitionPlayerHandler>();
            shown.ghostSprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            shown.bodySprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            // The hat id matches the cosmetic the first test registers, which is how RefreshPlayer
            // finds the hat sprite there.
            shown.playerInfo = new PlayableEntityInfo { displayName = "Honker", playerColor = Color.red, hatId = "top-hat" };
            EngineLoop.RunFrame();
        }

        public void Dispose() => Object.DestroyImmediate(shown.gameObject);

        [Fact]
        public void APlayerTakesItsColourNameAndHatAndTurnsToAGhostFacingLeftWhenItsRoleShows()
        {
            var hat = new UnlockableInfo { id = "top-hat", type = BaseUnlockablePrefabHandler.UnlockableType.HAT, sprite = shown.ghostSprite };
            InfoManager.Get().RegisterCosmetic(hat);

            shown.RefreshPlayer();
            Assert.Equal(Color.red, shown.body.color);
            Assert.Equal("Honker", shown.nameTag.text);
            Assert.Same(hat.sprite, shown.hat.sprite);

            shown.showRole = shown.showName = true;
            EngineLoop.RunFrame();
            Assert.Same(shown.ghostSprite, shown.body.sprite);
            Assert.False(shown.hat.gameObject.activeSelf);
            Assert.True(shown.nameTag.gameObject.activeSelf);
            Assert.True(shown.transform.localScale.x < 0);
        }

        [Fact]
        public void ABlackPlayerShowsWhiteAndAnOverrideColourWins()
        {
            shown.playerInfo.playerColor = Color.black;
            shown.RefreshPlayer();
            Assert.Equal(Color.white, shown.body.color);

            shown.playerInfo.playerColor = Color.red;
            shown.RefreshPlayer(Color.blue);
            Assert.Equal(Color.blue, shown.body.color);
        }

        [Fact]
        public void TasksShowAsTheSumOfTheMatchsCountsElseAsTheScoreInTasks()
        {
            // The three counts are added even though two of them arrive as strings: 3 + 2 + 1
            // gives 6.
            shown.TasksCompleted(new TaskFarmingData { tasksCompleted = 3, minigames_completed = "2", tlc_tasks_completed = "1" });
            Assert.Equal("6", shown.tasksCompletedText.text);

            shown.playerInfo.scoreStats = new PlayableEntityInfo.ScoreStats { taskCompletedScore = 50 };
            shown.TasksCompleted(null, "podium");
            // Without match data the score is shown in tasks: a taskCompletedScore of 50 comes out
            // as 2.5. The "podium" argument sends it to the podium text instead of the normal one.
            Assert.Equal("2.5", shown.tasksCompletedPodiumText.text);

            shown.playerInfo.scoreStats.rabbitTicket = true;
            shown.TasksCompleted(null);
            // With rabbitTicket set, the same score of 50 is shown as it is, not as 2.5.
            Assert.Equal("50", shown.tasksCompletedText.text);
        }
    }
}
