/*
 * Drives HootAndSeekManager through start and stop against a separately built shooting canvas.
 * Start should put three crosshair instances under that canvas. Crosshairs are then shown, hidden
 * and moved by id, and stop should hide the minimap. A second test puts the client in a room whose
 * game type asks for the double crosshair.
 */
using Handlers.PrefabAttachedHandlers;
using Managers.GameManagers;
using Photon.Pun;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Managers
{
    public class HootAndSeekManagerTests
    {
        /// <summary>The mode's manager as its scene holds it: the crosshair prefabs, the minimap, and the shooting canvas.</summary>
        static HootAndSeekManager Mode(out Canvas canvas)
        {
            canvas = new GameObject("shooting canvas").AddComponent<Canvas>();
            canvas.gameObject.AddComponent<LayoutShootingCanvas>();
            // Held inactive until SetActive(true) below, so the manager's Awake and OnEnable run
            // only after its placeholders and minimap are in place.
            var mode = Frames.Inactive("hoot and seek").AddComponent<HootAndSeekManager>();
            mode.crosshairPlaceholder = new GameObject("crosshair").AddComponent<RectTransform>().gameObject;
            mode.doubleCrosshairPlaceholder = new GameObject("double crosshair").AddComponent<RectTransform>().gameObject;
            // UIMiniMap is assigned by field name through Tests.Fields.Set rather than as a public
            // field.
            Set(mode, "UIMiniMap", new GameObject("minimap").AddComponent<UIMapHandler>());
            mode.gameObject.SetActive(true);
            return mode;
        }

        [Fact]
        public void TheModeStartsWithThreeHiddenCrosshairsThatShowHideAndMoveByIdAndStopsWithTheMinimapHidden()
        {
            var mode = Mode(out Canvas canvas);
            try
            {
                mode.OnGameModeStart();
                Assert.Equal(3, canvas.transform.childCount);
                Assert.False(mode.GetCrosshair(2).IsVisible());
                Assert.StartsWith("crosshair", mode.GetCrosshair(0).instance.name);

                mode.ShowCrosshair(1, new Vector2(5f, 5f));
                Assert.True(mode.GetCrosshair(1).IsVisible());
                mode.HideCrosshair(1, new Vector2(7f, 3f));
                Assert.False(mode.GetCrosshair(1).IsVisible());
                Assert.Equal(new Vector2(7f, 3f), mode.GetCrosshair(1).targetPosition);
                // The position is read right after the call, with no frame run, so with true the
                // move lands at once.
                mode.MoveCrosshair(4, new Vector2(1f, 2f), true);
                Assert.Equal(new Vector2(1f, 2f), (Vector2)mode.GetCrosshair(4).instance.GetComponent<RectTransform>().position);
                // No crosshair has id 9, so the lookup returns null rather than throwing.
                Assert.Null(mode.GetCrosshair(9));

                mode.OnGameModeStop();
                Assert.False(mode.GetUIMap().UI.gameObject.activeSelf);
            }
            finally
            {
                Object.DestroyImmediate(canvas.gameObject);
                Object.DestroyImmediate(mode.gameObject);
            }
        }

        [Fact]
        public void ADoubleCrosshairRoomGetsTheDoubleCrosshair()
        {
            var mode = Mode(out Canvas canvas);
            // The scene gives the test a current room, which the property write below needs; using
            // disposes it when the test ends.
            using var scene = new MapScene(null, 1);
            PhotonNetwork.CurrentRoom.SetCustomProperties(new ExitGames.Client.Photon.Hashtable { { MyRoom.GAME_TYPE_KEY, (int)EGameType.GAME_TYPE_DOUBLE_CROSSHAIR } });
            try
            {
                mode.OnGameModeStart();
                Assert.True(mode.StartedConnected);
                Assert.StartsWith("double crosshair", mode.GetCrosshair(0).instance.name);
            }
            finally
            {
                Object.DestroyImmediate(canvas.gameObject);
                Object.DestroyImmediate(mode.gameObject);
            }
        }
    }
}
