/*
 * Builds two room rows and a menu whose rooms list holds them, then opens the find-game browser.
 * The language filter must start with "All Langs" followed by one option per default language.
 * Selecting a room enables the join button and sets "Pop" on that row's join animator only.
 * Clicking the map filter clears both again and resets its options parent's scale to one.
 * MenuSceneHandler.Instance is set for the browser and cleared at the end.
 */
using Assets.CoreScripts;
using Handlers.MenuSceneHandlers;
using Objects.UI;
using Photon.Realtime;
using TMPro;
using UnityEngine;
using Xunit;
using RoomInfo = Objects.UI.RoomInfo;

namespace Tests.Handlers
{
    public class FindGameHandlerTests
    {
        /// <summary>
        /// Makes a row backed by a ten-player Photon room carrying one custom property, with an
        /// Animator added so the join button's "Pop" flag can be read back.
        /// </summary>
        private static RoomPrefabHandler Row(string name)
        {
            var row = UIParts.Prefab<RoomPrefabHandler>(name);
            var properties = new ExitGames.Client.Photon.Hashtable { { PhotonNetController.C0Byte, 0 } };
            row.room = RoomInfo.From(new Room(name, new RoomOptions { MaxPlayers = 10, CustomRoomProperties = properties }));
            row.JoinRoomBtn.animator = row.JoinRoomBtn.gameObject.AddComponent<Animator>();
            row.gameObject.SetActive(true);
            return row;
        }

        [Fact]
        public void TheBrowserListsTheLanguagesPicksARoomToJoinAndDropsThePickWhenAFilterOpens()
        {
            RoomPrefabHandler first = Row("Pond"), second = Row("Barn");
            // The rows the browser selects are the menu's rooms list's.
            var menu = Frames.Inactive("Menu").AddComponent<MenuSceneHandler>();
            menu.roomsListHandler = Frames.Inactive("Rooms List").AddComponent<RoomsListHandler>();
            menu.roomsListHandler.roomHandlers = new System.Collections.Generic.List<RoomPrefabHandler> { first, second };
            MenuSceneHandler.Instance = menu;
            var browser = UIParts.Prefab<FindGameHandler>("Find Game");
            browser.mapFilterDropdown.gameObject.AddComponent<TMP_Dropdown>();
            browser.gameModeFilterDropdown.gameObject.AddComponent<TMP_Dropdown>();
            browser.gameObject.SetActive(true);
            Assert.Equal("All Langs", browser.languageFilterDropdown.options[0].text);
            // The count is the default languages plus one for the leading all-languages option.
            Assert.Equal(MatchHandler.DefaultLanguages.Length + 1, browser.languageFilterDropdown.options.Count);

            // The join button is switched off first, so the true read below comes from selecting
            // the room.
            browser.SetJoinGameButton(false);
            browser.SetSelectedRoom(first);
            var join = (ModularUIButtonHandler)Fields.Get(browser, "joinGameButton");
            Assert.True(join.interactable);
            Assert.True(first.JoinRoomBtn.animator.GetBool("Pop"));
            Assert.False(second.JoinRoomBtn.animator.GetBool("Pop"));

            // The options parent is shrunk to zero first, so the later check shows the click
            // itself set it back to one.
            browser.mapFilterDropdown.optionParent.localScale = Vector3.zero;
            browser.mapFilterDropdown.OnPointerClick(null);
            Assert.False(join.interactable);
            Assert.False(first.JoinRoomBtn.animator.GetBool("Pop"));
            Assert.Equal(Vector3.one, browser.mapFilterDropdown.optionParent.localScale);
            MenuSceneHandler.Instance = null;
        }
    }
}
