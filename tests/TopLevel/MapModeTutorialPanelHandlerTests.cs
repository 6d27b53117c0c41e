/*
 * Builds the mode tutorial panel from a prefab and gives it four slides, three for Draft and one
 * for Classic, plus a Draft spec with two objectives. Selecting Draft spawns one role icon per
 * Draft slide. A slide's header and body come from the objective with the same index, unless the
 * slide sets its own HeaderText. Moving forward past the last slide wraps to the first, and
 * clicking a role icon jumps to that slide. The shared DMG.Sets.Modes entry is reset in finally.
 */
using System.Collections.Generic;
using System.Linq;
using Objects.PlayerRoles;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.TopLevel
{
    public class MapModeTutorialPanelHandlerTests
    {
        [Fact]
        public void AModesTutorialStepsThroughItsSlidesWrapsAroundAndJumpsToAClickedRolesSlide()
        {
            var handler = UIParts.Prefab<MapModeTutorialPanelHandler>("mode tutorial");
            // The prefab gets a Button so its clones can be clicked, and is set inactive so
            // GetComponentsInChildren skips it and the count of 3 covers only spawned icons.
            handler.RoleIconPrefab.gameObject.AddComponent<Button>();
            handler.RoleIconPrefab.gameObject.SetActive(false);
            Sprite restart = Parts.Picture(), right = Parts.Picture();
            handler.RestartButtonImage = restart;
            handler.RightButtonImage = right;
            handler.MapModeTutorialPanels = new[]
            {
                new MapModeTutorialPanel { GameMode = EGameMode.Draft, Role = RoleType.Goose },
                new MapModeTutorialPanel { GameMode = EGameMode.Draft, Role = RoleType.Duck },
                new MapModeTutorialPanel { GameMode = EGameMode.Draft, Role = RoleType.Goose, HeaderText = "last header" },
                new MapModeTutorialPanel { GameMode = EGameMode.Classic, Role = RoleType.Goose },
            };
            DMG.Sets.Modes[EGameMode.Draft] = new DMG.ModeSpec { objectives = new List<ObjectiveSpec>
            {
                new ObjectiveSpec { title = "first", description = "first body" },
                new ObjectiveSpec { title = "second", description = "second body" },
            } };
            handler.gameObject.SetActive(true);
            try
            {
                // No slide uses Knockout.
                Assert.False(handler.HasGameMode(EGameMode.Knockout));
                handler.GameModeSelected(EGameMode.Draft);
                var icons = handler.TopRoleContainer.GetComponentsInChildren<UIRoleIconHandler>().ToArray();
                Assert.Equal(3, icons.Length);
                Assert.Equal("first", handler.HeaderText.text);
                // On the first slide, the right button shows the arrow sprite and the left button
                // shows the restart sprite.
                Assert.Same(right, handler.RightButton.sprite);
                Assert.Same(restart, handler.LeftButton.sprite);

                handler.MoveForward();
                Assert.Equal("second body", handler.BodyText.text);
                handler.MoveForward();
                // The third slide has no third objective and uses its own HeaderText. On this last
                // slide the right button shows restart, the role icons hide and TopRoleText shows.
                Assert.Equal("last header", handler.HeaderText.text);
                Assert.Same(restart, handler.RightButton.sprite);
                Assert.False(handler.TopRoleContainer.gameObject.activeSelf);
                Assert.True(handler.TopRoleText.gameObject.activeSelf);
                handler.MoveForward();
                // Moving forward from the last slide wraps back to the first.
                Assert.Equal("first", handler.HeaderText.text);

                // icons[1] belongs to the Duck slide, the second, so its header comes from
                // objective index 1.
                icons[1].GetComponent<Button>().onClick.Invoke();
                Assert.Equal("second", handler.HeaderText.text);
            }
            finally
            {
                DMG.Sets.Modes[EGameMode.Draft] = new DMG.ModeSpec();
                Object.DestroyImmediate(handler.gameObject);
            }
        }
    }
}
