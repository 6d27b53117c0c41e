/*
 * Drives the map select panel through a pick and then a play. Picking a map must let the
 * create-game canvas take raycasts and must enable the play button and colour its fill. Playing
 * must undo both, set the scene state to the menu's selectedMap, and make that map the active
 * scene once an engine frame has run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class MapSelectPanelHandlerTests
    {
        [Fact]
        public void PickingAMapUnlocksTheCreateScreenAndLightsPlayAndPlayingLocksItTurnsPlayOffAndLoadsTheChosenMap()
        {
            var menu = new GameObject("main menu").AddComponent<MainMenuHandler>();
            menu.selectedMap = "Mall_1";
            var panel = Frames.Inactive("map select panel").AddComponent<MapSelectPanelHandler>();
            panel.transform.SetParent(menu.transform);
            var canvas = Parts.Child(menu, "create game").AddComponent<CanvasGroup>();
            var play = UIParts.Prefab<MainUIButtonHandler>("play");
            Set(panel, "createGameCanvas", canvas);
            Set(panel, "playButton", play);
            panel.gameObject.SetActive(true);
            string before = GameSceneManager.State.currentScene;
            try
            {
                panel.MapSelected();
                Assert.True(canvas.blocksRaycasts);
                Assert.True(play.interactable);
                Assert.Equal(new Color(1f, 0.7843137f, 0f), play.GetFill().color);

                panel.PlayClicked();
                Assert.False(canvas.blocksRaycasts);
                Assert.False(play.interactable);
                Assert.Equal("Mall_1", GameSceneManager.State.currentScene);
                // The scene load is only checked after RunFrame, since the active scene is
                // expected to change on a later frame than PlayClicked.
                EngineLoop.RunFrame();
                Assert.Equal("Mall_1", SceneManager.GetActiveScene().name);
            }
            finally
            {
                // Restores the shared static scene state so later tests start from the scene they
                // expect.
                GameSceneManager.State.currentScene = before;
                Object.DestroyImmediate(play.gameObject);
            }
        }
    }
}
