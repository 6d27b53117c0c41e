using Assets.CoreScripts;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.MenuSceneHandlers;
using Host;
using Managers;
using Photon.Pun;
using Photon.Realtime;
using Tests.TopLevel;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.HostRun;

namespace Tests.Rooms
{
    /// <summary>Another player's room, found and joined from the menu by a player's clicks and keys, from the start.</summary>
    public class RoomTests
    {
        /// <summary>The player stands in the room's lobby: in the room, on its map's scene (the master's), spawned there.</summary>
        static bool InTheRoom(Room room) =>
            PhotonNetwork.InRoom && PhotonNetwork.CurrentRoom.Name == room.Name && !PhotonNetwork.IsMasterClient
            && SceneManager.GetActiveScene().name == "GameScene_GooseChapel" && PlayerController.LocalPlayerController != null;

        /// <summary>Types the text key by key (a room's code: letters, digits and dashes).</summary>
        static void Type(string text)
        {
            foreach (char c in text) Press("<Keyboard>/" + (c == '-' ? "minus" : c.ToString()));
        }

        [Fact]
        public void QuickPlayJoinsTheRoomOfItsModeThatAnotherPlayerMadeAndTheJoinerLoadsTheMastersSceneAndSpawnsThere()
        {
            string startScene = SceneManager.GetActiveScene().name;
            using var others = new OtherRooms();
            using var exceptions = new LoggedExceptions();
            try
            {
                StartToTheMenu();
                // A fuller room of another mode, then one of quick play's mode: quick play reads the rooms' modes.
                others.Make(EMap.GooseChapel, EGameMode.HootAndSeek, 2);
                Room classic = others.Make(EMap.GooseChapel, EGameMode.Classic);
                Click(StartSettings.MenuButtons["Quick Play"]);
                Assert.True(RunUntil(() => InTheRoom(classic), 120));
                Assert.Equal(2, PhotonNetwork.PlayerList.Length);
                Assert.Empty(exceptions);
            }
            finally
            {
                Leave(startScene);
            }
        }

        [Fact]
        public void FindGameListsTheRoomAsARowAClickPicksItAndJoinGameJoinsIt()
        {
            string startScene = SceneManager.GetActiveScene().name;
            using var others = new OtherRooms();
            using var exceptions = new LoggedExceptions();
            try
            {
                StartToTheMenu();
                Room room = others.Make(EMap.GooseChapel, EGameMode.Classic);
                Click(StartSettings.MenuButtons["Find Refresh"]);
                RoomPrefabHandler row = Assert.Single(NetworkManager.Instance.roomPrefabs);
                Assert.Equal(room.Name, row.room.Name);
                // The row clicked twice stays picked.
                Click(StartSettings.RoomRow(0));
                Click(StartSettings.RoomRow(0));
                Click(StartSettings.MenuButtons["Join Game"]);
                Assert.True(RunUntil(() => InTheRoom(room), 120));
                Assert.Empty(exceptions);
            }
            finally
            {
                Leave(startScene);
            }
        }

        [Fact]
        public void JoinRoomJoinsTheRoomPickedInTheList()
        {
            string startScene = SceneManager.GetActiveScene().name;
            using var others = new OtherRooms();
            try
            {
                StartToTheMenu();
                others.Make(EMap.GooseChapel, EGameMode.Classic);
                Room picked = others.Make(EMap.GooseChapel, EGameMode.Classic);
                Click(StartSettings.MenuButtons["Find Refresh"]);
                int place = NetworkManager.Instance.roomPrefabs.FindIndex(row => row.room.Name == picked.Name);
                Click(StartSettings.RoomRow(place));
                Click(StartSettings.MenuButtons["Join Room"]);
                Assert.True(RunUntil(() => InTheRoom(picked), 120));
            }
            finally
            {
                Leave(startScene);
            }
        }

        [Fact]
        public void ACodeNoRoomHasLeavesThePlayerOnTheMenuAndTheRoomsCodeTypedByAGuestJoinsItUnderTheGuestsName()
        {
            string startScene = SceneManager.GetActiveScene().name;
            using var others = new OtherRooms();
            try
            {
                StartToTheMenu();
                Room room = others.Make(EMap.GooseChapel, EGameMode.Classic);
                Click(StartSettings.CodePanelPlaces["Room Code"]);
                Type("nogoose");
                Click(StartSettings.CodePanelPlaces["Join Code"]);
                Assert.False(RunUntil(() => PhotonNetwork.InRoom, 30));
                Assert.Equal(0, scr_MenuManager.I.currentMenu);

                Click(StartSettings.CodePanelPlaces["Guest Code"]);
                Type(room.Name);
                Click(StartSettings.CodePanelPlaces["Guest Name"]);
                Type("gander");
                Click(StartSettings.CodePanelPlaces["Remember Name"]);
                Click(StartSettings.CodePanelPlaces["Guest Join"]);
                Assert.True(RunUntil(() => InTheRoom(room), 120));
                Assert.Equal("gander", PhotonNetwork.NickName);
                Assert.Equal("gander", PlayerSettings.GetSavedPlayerName());
            }
            finally
            {
                PlayerPrefs.DeleteKey(PlayerSettings.playerPrefNameKey);
                PhotonNetwork.NickName = "";
                Leave(startScene);
            }
        }
    }
}
