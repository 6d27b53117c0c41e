/*
 * End-to-end menu tests run through the HostRun helpers. StartToTheMenu boots to the menu, Click
 * presses screen rects taken from StartSettings, Type enters text, and RunUntil polls a condition
 * up to a bound and reports whether it became true. OtherPlayers starts extra clients, each making
 * a room, and each test reads those rooms and joins one of them by quick play, the room list or a
 * typed code. Every test records its starting scene and, in finally, leaves back to it and stops
 * the other players with Start(0, 0).
 */
using System.Linq;
using Assets.CoreScripts;
using Handlers.CommonHandlers.UIHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.MenuSceneHandlers;
using Host;
using Managers;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.HostRun;

namespace Tests.Rooms
{
    /// <summary>Other players' rooms, found and joined from the menu by a player's clicks and keys, from the start.</summary>
    public class RoomTests
    {
        /// <summary>The player stands in the room's lobby: in the room, on its map's scene (the master's), spawned there.</summary>
        static bool InTheRoom(Room room) =>
            PhotonNetwork.InRoom && PhotonNetwork.CurrentRoom.Name == room.Name && !PhotonNetwork.IsMasterClient
            && SceneManager.GetActiveScene().name == "GameScene_GooseChapel" && PlayerController.LocalPlayerController != null;

        /// <summary>Other players (host/OtherPlayers.cs) each make a room of their own, on the map and in the mode the menu's creation is set to.</summary>
        static Room[] OthersMakeRooms(int rooms, EGameMode mode)
        {
            GameCreator.Instance.CreateHandler.GameMode = mode;
            OtherPlayers.Start(0, rooms);
            // One room per started client, in the clients' order.
            return OtherPlayers.Clients.Select(client => client.CurrentRoom).ToArray();
        }

        [Fact]
        public void QuickPlayJoinsTheRoomOfItsModeThatAnotherPlayerMadeAndTheJoinerLoadsTheMastersSceneAndSpawnsThere()
        {
            string startScene = SceneManager.GetActiveScene().name;
            // Faults collects the exceptions raised during the test; the using declaration
            // disposes it.
            using var exceptions = new Faults();
            try
            {
                StartToTheMenu();
                // A room of another mode: quick play (Classic) reads the room's mode and finds none.
                OthersMakeRooms(1, EGameMode.HootAndSeek);
                Click(StartSettings.MenuButtons["Quick Play"]);
                // Finding no room of its mode, quick play shows a one-button popup; its button is
                // clicked to close it before the next try.
                Assert.True(GlobalPanelsHandler.Instance.IsPopupActive(GenericPopupHandler.PopupVariant.OneButton));
                Click(StartSettings.PopupButtons[0]);

                Room classic = OthersMakeRooms(1, EGameMode.Classic)[0];
                Click(StartSettings.MenuButtons["Quick Play"]);
                // RunUntil returns false if the bound of 120 passes first.
                Assert.True(RunUntil(() => InTheRoom(classic), 120));
                // Two players: this one and the client that made the room.
                Assert.Equal(2, PhotonNetwork.PlayerList.Length);
                Assert.Empty(exceptions);
            }
            finally
            {
                Leave(startScene);
                OtherPlayers.Start(0, 0);
            }
        }

        [Fact]
        public void FindGameListsTheRoomAsARowAClickPicksItAndJoinGameJoinsIt()
        {
            string startScene = SceneManager.GetActiveScene().name;
            using var exceptions = new Faults();
            try
            {
                StartToTheMenu();
                Room room = OthersMakeRooms(1, EGameMode.Classic)[0];
                Click(StartSettings.MenuButtons["Find Refresh"]);
                // The refresh must list exactly one row, and that row holds the other player's
                // room.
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
                OtherPlayers.Start(0, 0);
            }
        }

        [Fact]
        public void JoinRoomJoinsTheRoomPickedInTheList()
        {
            string startScene = SceneManager.GetActiveScene().name;
            try
            {
                StartToTheMenu();
                // Two rooms are made and the second one is picked.
                Room picked = OthersMakeRooms(2, EGameMode.Classic)[1];
                Click(StartSettings.MenuButtons["Find Refresh"]);
                // Refresh Rooms lists the rooms again each frame for a while: the row pressed is still there when released.
                Click(StartSettings.MenuButtons["Refresh Rooms"]);
                // The row's place is looked up by room name, because the list order is not fixed.
                int place = NetworkManager.Instance.roomPrefabs.FindIndex(row => row.room.Name == picked.Name);
                Click(StartSettings.RoomRow(place));
                Click(StartSettings.MenuButtons["Join Room"]);
                Assert.True(RunUntil(() => InTheRoom(picked), 120));
            }
            finally
            {
                Leave(startScene);
                OtherPlayers.Start(0, 0);
            }
        }

        [Fact]
        public void ACodeNoRoomHasLeavesThePlayerOnTheMenuAndTheRoomsCodeTypedByAGuestJoinsItUnderTheGuestsName()
        {
            string startScene = SceneManager.GetActiveScene().name;
            try
            {
                StartToTheMenu();
                Room room = OthersMakeRooms(1, EGameMode.Classic)[0];
                Click(StartSettings.CodePanelPlaces["Room Code"]);
                Type("nogoose");
                Click(StartSettings.CodePanelPlaces["Join Code"]);
                // The code matches no room, so within the bound the player never enters a room and
                // the menu stays on menu 0.
                Assert.False(RunUntil(() => PhotonNetwork.InRoom, 30));
                Assert.Equal(0, scr_MenuManager.I.currentMenu);

                Click(StartSettings.CodePanelPlaces["Guest Code"]);
                Type(room.Name);
                Click(StartSettings.CodePanelPlaces["Guest Name"]);
                Type("gander");
                // Remember Name saves the typed name, which is what GetSavedPlayerName reads back
                // below.
                Click(StartSettings.CodePanelPlaces["Remember Name"]);
                Click(StartSettings.CodePanelPlaces["Guest Join"]);
                Assert.True(RunUntil(() => InTheRoom(room), 120));
                Assert.Equal("gander", PhotonNetwork.NickName);
                Assert.Equal("gander", PlayerSettings.GetSavedPlayerName());
            }
            finally
            {
                // The saved name and the nickname are cleared so later tests do not start as the
                // guest.
                PlayerPrefs.DeleteKey(PlayerSettings.playerPrefNameKey);
                PhotonNetwork.NickName = "";
                Leave(startScene);
                OtherPlayers.Start(0, 0);
            }
        }
    }
}
