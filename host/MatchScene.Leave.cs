using Managers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    public static partial class MatchScene
    {
        public static readonly Rect LeaveButton = new Rect(100, 1000, 160, 80);

        /// <summary>The HUD's leave button: the local player leaves the room (MapManager.LeaveRoom).</summary>
        static void Leave(GameObject hud, MapManager map)
        {
            Button leave = Button(hud, "Leave", LeaveButton);
            leave.onClick.AddListener(map.LeaveRoom);
        }

        /// <summary>
        /// The first scene loaded again once a room is left: the menu, on its first screen with the Create Game button
        /// (the main manager, with the room manager, lived on). With no main manager (the program ended) it stays empty.
        /// </summary>
        static void MenuAgain()
        {
            if (Object.FindObjectOfType<MainManager>() is not MainManager main) return;
            scr_MenuManager menus = Root("Menus").AddComponent<scr_MenuManager>();
            GameObject first = Child(menus.gameObject, "News");
            menus.menus.Add(first);
            CreateGameButton(first, main.roomManager);
            menus.SwitchMenu(0);
        }

        /// <summary>The first scene (the one the menu's Create Game button is made on) builds the menu again when loaded.</summary>
        static void HookMenuAgain() => Hook(SceneManager.GetActiveScene().name, MenuAgain);
    }
}
