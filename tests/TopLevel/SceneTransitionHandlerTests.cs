/*
 * Activates a loading screen with and without a game manager and follows it for a frame or a short
 * wait. With a manager set to local random mode, the screen wakes the manager, shows that
 * session's loading picture at its stored position, hides the fade, switches scene and then
 * removes itself. Without a manager, or with one but no chosen mode, it removes itself and leaves
 * the scene alone.
 */
using Managers.GameManagers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class SceneTransitionHandlerTests
    {
        [Fact]
        public void TheLoadingScreenWakesTheGameManagerShowsTheSessionsPictureAndLoadsItsScene()
        {
            var managers = Frames.Inactive("GameManager");
            var manager = managers.AddComponent<GameManager>();
            var fade = new GameObject("fade");
            fade.transform.SetParent(managers.transform);
            Set(manager, "fadeTransition", fade);
            manager.gamemodesData = ScriptableObject.CreateInstance<GameModesData>();
            // Local networking with the RANDOM mode selects this entry, so its picture and offset
            // are what the screen should show.
            var session = manager.gamemodesData.datas[(int)GameModesData.ESelectMap.LOCAL_MULTI_RANDOM];
            session._gameModeVisual = new Sprite();
            session._loadingBackgroundPosition = new Vector2(30, -40);
            manager.SetGameMode(ENetworkingMode.Local);
            manager.ModeChoosen = NetworkGameController.ModeEnum.RANDOM;

            var screen = Frames.Inactive("loading screen");
            var background = new GameObject("background", typeof(RectTransform)).AddComponent<Image>();
            background.transform.SetParent(screen.transform);
            var handler = screen.AddComponent<SceneTransitionHandler>();
            Set(handler, "loadingBackground", background);
            Scene before = SceneManager.GetActiveScene();
            screen.SetActive(true);
            EngineLoop.RunFrame();
            Assert.True(managers.activeSelf);
            Assert.Same(manager, GameManager.instance);
            Assert.Same(session._gameModeVisual, background.sprite);
            Assert.Equal(new Vector2(30, -40), background.rectTransform.anchoredPosition);
            Assert.False(fade.activeSelf);

            Frames.Wait(0.1f);
            Assert.NotEqual(before, SceneManager.GetActiveScene());
            // Unity's overloaded equality makes a destroyed component equal null, which
            // Assert.Null would not detect.
            Assert.True(handler == null);
        }

        [Fact]
        public void WithoutAChosenWayOfJoiningOrAGameManagerTheScreenGoesAway()
        {
            var handler = Frames.Inactive("loading screen").AddComponent<SceneTransitionHandler>();
            handler.gameObject.SetActive(true);
            EngineLoop.RunFrame();
            Assert.True(handler == null);

            // The manager now exists, but no mode has been chosen.
            new GameObject("GameManager").AddComponent<GameManager>();
            handler = Frames.Inactive("loading screen").AddComponent<SceneTransitionHandler>();
            Scene before = SceneManager.GetActiveScene();
            handler.gameObject.SetActive(true);
            Frames.Wait(0.1f);
            Assert.True(handler == null);
            Assert.Equal(before, SceneManager.GetActiveScene());
        }
    }
}
