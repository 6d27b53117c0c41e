/*
 * Tests the lobby's room list in three parts. The first builds three rows and checks that a sort
 * column orders the container's rows descending on its first pick and ascending on the next. That
 * column's arrow sprite follows the direction, and a column no longer in use shows the empty
 * sprite. The second checks that discarding filters on a list made after a scene reload goes back
 * to the filters an earlier list applied. The third feeds three rooms to UpdateRoomsList and
 * checks which rows appear, which prefab each one uses and what it shows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using Handlers.MenuSceneHandlers;
using Objects.UI;
using Photon.Realtime;
using UnityEngine;
using Xunit;
using RoomInfo = Objects.UI.RoomInfo;
using Sort = Handlers.MenuSceneHandlers.RoomsListHandler.Sort;

namespace Tests.Handlers
{
    public class RoomsListHandlerTests
    {
        [Fact]
        public void AColumnSortsTheRowsOnScreenDescendingFirstThenTheOtherWayAtEachPick()
        {
            var list = UIParts.Prefab<RoomsListHandler>("Rooms List");
            list.emptySprite = new Sprite();
            list.ascendingArrowSprite = new Sprite();
            list.descendingArrowSprite = new Sprite();
            list.roomHandlers = new List<RoomPrefabHandler>();
            // Rows are added as bea, cal, ann, an order that neither sort direction produces, so a
            // passing check cannot come from insertion order.
            foreach (var (name, mode) in new[] { ("bea", "Classic"), ("cal", "Draft"), ("ann", "Hide") })
            {
                var row = UIParts.Prefab<RoomPrefabHandler>(name);
                row.transform.SetParent(list.roomsContainer);
                row.nameText.text = name;
                row.modeText.text = mode;
                list.roomHandlers.Add(row);
            }
            // Reads the names of the container's first three children, so sorting is seen through
            // sibling order, not through roomHandlers.
            string[] OnScreen() => Enumerable.Range(0, 3).Select(i => list.roomsContainer.GetChild(i).name).ToArray();

            list.ChangeSortingType((int)Sort.Name);
            // First pick of Name sorts descending: cal, bea, ann.
            Assert.Equal(new[] { "cal", "bea", "ann" }, OnScreen());
            Assert.Same(list.descendingArrowSprite, list.nameImage.sprite);

            list.ChangeSortingType((int)Sort.Name);
            Assert.Equal(new[] { "ann", "bea", "cal" }, OnScreen());
            Assert.Same(list.ascendingArrowSprite, list.nameImage.sprite);

            list.ChangeSortingType((int)Sort.Gamemode);
            // Gamemode starts descending again: Hide, Draft, Classic gives ann, cal, bea.
            Assert.Equal(new[] { "ann", "cal", "bea" }, OnScreen());
            // The name column's arrow falls back to the empty sprite once another column is
            // picked.
            Assert.Same(list.emptySprite, list.nameImage.sprite);
            Assert.Same(list.descendingArrowSprite, list.gamemodeImage.sprite);
        }

        [Fact]
        public void ChangesDiscardedOnTheListOfAReloadedSceneGoBackToTheFiltersTheSessionApplied()
        {
            var lobby = Frames.Inactive("Lobby").AddComponent<LobbyMainPanelHandler>();
            lobby.createRoomButton = UIParts.Prefab<MainUIButtonHandler>("Create Room");
            lobby.gameObject.SetActive(true);
            try
            {
                var first = UIParts.Prefab<RoomsListHandler>("Rooms List");
                first.gameObject.SetActive(true);
                // The first list applies its filters with the mature toggle unticked; that is the
                // state the reloaded list must return to.
                first.ApplyFilters(false);

                // The scene reloaded: a new list, whose mature filter the player ticks, then discards.
                var reloaded = UIParts.Prefab<RoomsListHandler>("Rooms List");
                reloaded.gameObject.SetActive(true);
                reloaded.matureFilterToggle.SetIsOnWithoutNotify(true);
                reloaded.DiscardFilters();
                Assert.False(reloaded.matureFilterToggle.isOn);
            }
            finally
            {
                // SessionModeValue is a private static field, so it is set back to null through
                // reflection, keeping later tests from seeing this session's filters.
                typeof(RoomsListHandler).GetField("SessionModeValue", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            }
        }

        /// <summary>
        /// Builds a room with the given name, region tag and max players, on map "Ship" with the
        /// first valid mode and the entry list "a,b".
        /// </summary>
        private static RoomInfo Listed(string name, string region, int maxPlayers) => RoomInfo.From(new Room(name, new RoomOptions
        {
            MaxPlayers = maxPlayers,
            CustomRoomProperties = new Hashtable
            {
                { PhotonNetController.C0Byte, 0 }, { RoomProperties.Map, "Ship" }, { RoomProperties.Mode, GameModes.ValidGameModes[0] },
                { RoomProperties.RoomEntryList, "a,b" }, { RoomProperties.Region, region }
            }
        }));

        [Fact]
        public void TheListShowsARowForEachRoomOfThePreferredRegionFullRoomsInTheirOwnRow()
        {
            var lobby = Frames.Inactive("Lobby").AddComponent<LobbyMainPanelHandler>();
            lobby.createRoomButton = UIParts.Prefab<MainUIButtonHandler>("Create Room");
            lobby.gameObject.SetActive(true);
            var list = UIParts.Prefab<RoomsListHandler>("Rooms List");
            RoomPrefabHandler standard = UIParts.Prefab<RoomPrefabHandler>("Standard"), full = UIParts.Prefab<RoomPrefabHandler>("Full");
            list.roomPrefabs = new[]
            {
                new RoomUIPrefab { roomUIType = ERoomUIType.Standard, roomPrefab = standard.gameObject },
                new RoomUIPrefab { roomUIType = ERoomUIType.RoomFull, roomPrefab = full.gameObject }
            };
            list.roomHandlers = new List<RoomPrefabHandler>();
            // "EU" is upper case while the rooms carry "eu", so the region match is expected to
            // ignore case.
            list.preferredRegion = "EU";

            // Barn is in "us" and gets no row; Coop, with a max of 0 players, gets the Full prefab
            // and Pond the Standard one.
            list.UpdateRoomsList(new[] { Listed("Pond", "eu", 10), Listed("Barn", "us", 10), Listed("Coop", "eu", 0) });

            Assert.Equal(new[] { "Pond", "Coop" }, list.roomHandlers.Select(row => row.nameText.text));
            // Rows are clones of the two prefabs, kept in the order the rooms were given.
            Assert.Equal(new[] { "Standard(Clone)", "Full(Clone)" }, list.roomHandlers.Select(row => row.name));
            Assert.All(list.roomHandlers, row => Assert.Same(list.roomsContainer, row.transform.parent));
            // The count reads players over maximum; nobody has joined Pond, which allows 10.
            Assert.Equal("0/10", list.roomHandlers[0].playerCountText.text);
            // The entry list "a,b" is split at the comma into two entries.
            Assert.Equal(new List<string> { "a", "b" }, list.roomHandlers[0].roomEntryList);
            Assert.True(list.roomsContainer.gameObject.activeSelf);
        }
    }
}
