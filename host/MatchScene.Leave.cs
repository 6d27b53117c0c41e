using Managers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    public static partial class MatchScene
    {
        public static readonly Rect LeaveButton = new Rect(960, 1020, 160, 60);

        public static readonly Rect RoomCodeText = new Rect(960, 960, 300, 50);
        public static readonly Rect HideCodeButton = new Rect(1160, 960, 80, 50);
        public static readonly Rect CopyCodeButton = new Rect(1260, 960, 80, 50);

        /// <summary>
        /// The HUD's room parts: the leave button (the local player leaves the room, MapManager.LeaveRoom), and the
        /// room's code with the buttons that hide it and copy it, and the warning shown to a player long inactive.
        /// </summary>
        static void Leave(GameObject hud, MapManager map)
        {
            Button leave = Button(hud, "Leave", LeaveButton);
            leave.onClick.AddListener(map.LeaveRoom);
            var code = new GameObject("Room Code", typeof(RectTransform));
            code.transform.SetParent(hud.transform, false);
            code.transform.position = new Vector3(RoomCodeText.x, RoomCodeText.y, 0f);
            map.roomName = code.AddComponent<TMPro.TextMeshProUGUI>();
            Button(hud, "Hide Code", HideCodeButton).onClick.AddListener(map.ToggleRoomCode);
            Button(hud, "Copy Code", CopyCodeButton).onClick.AddListener(map.CopyRoom);
            GameObject inactivity = Child(hud, "Inactivity Warning");
            inactivity.SetActive(false);
            Set(map, "inactivityScreen", inactivity);
        }

        /// <summary>
        /// The first scene loaded again once a room is left: its own objects as the start builds them (the menu, its
        /// panels, the login), loaded and on the menu's first screen; what lived on (the main manager with the room manager,
        /// the game creator, the input manager) is left as it is. With no main manager (the program ended) it stays empty.
        /// </summary>
        static void MenuAgain()
        {
            if (Object.FindObjectOfType<MainManager>() is not MainManager main) return;
            var (loading, menus) = FirstScene.SceneObjects(main);
            loading.FinishLoading();
            menus.SwitchMenu(0);
        }

        /// <summary>The first scene (the one the menu's Create Game button is made on) builds the menu again when loaded.</summary>
        static void HookMenuAgain() => Hook(SceneManager.GetActiveScene().name, MenuAgain);
    }
}
