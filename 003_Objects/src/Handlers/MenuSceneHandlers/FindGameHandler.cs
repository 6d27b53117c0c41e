/*
 * Runs the room browser screen. Awake wires the refresh, filter and join buttons, fills the
 * language, game mode and map filter dropdowns, and makes each filter change clear the selected
 * room. Room entries call SetSelectedRoom and ClearSelectedRoom to keep one room highlighted and
 * the join button state matching. JoinSelectedRoom then joins that room through Photon, with a
 * loadout chosen from the room's game mode. Clearing and joining do nothing while the client is
 * already in a room.
 */
using Assets.CoreScripts;
using MenuScene;
using Photon.Pun;
using TMPro;
using UnityEngine;

namespace Handlers.MenuSceneHandlers
{
    public class FindGameHandler : MonoBehaviour
    {
        [Separator("Filter")]
        public GameObject filterMenu;
        public TMP_Dropdown languageFilterDropdown;
        public DropdownHelper gameModeFilterDropdown;
        public DropdownHelper mapFilterDropdown;
        
        [Separator("UI")]
        [SerializeField] private ModularUIButtonHandler refreshRoomsButton;
        [SerializeField] private ModularUIButtonHandler filterButton;
        [SerializeField] private ModularUIButtonHandler joinGameButton;
        
        /// <summary>
        /// Set by SetSelectedRoom and nulled by clearing or joining; JoinSelectedRoom reads it, so
        /// a room must be selected when the join button is pressed.
        /// </summary>
        private RoomPrefabHandler selectedRoom;

        private void Awake()
        {
            MapsData.GetEMapsData(out EMapsData data);
            
            refreshRoomsButton.OnButtonPressed += data => NetworkManager.UpdateRoomList();
            filterButton.OnButtonPressed += data => ToggleFilterMenu();
            joinGameButton.OnButtonPressed += data => JoinSelectedRoom();
            
            // Each map is labelled with the text of its first interactable map bubble.
            mapFilterDropdown.Configure(data.eMaps, 
                (index, map) => map.mapBubbles.Find(m => m.interactable).mapName.text);
            
            languageFilterDropdown.options.Clear();
            // "All Langs" takes index 0, so option i+1 corresponds to DefaultLanguages[i].
            languageFilterDropdown.options.Add(new TMP_Dropdown.OptionData("All Langs"));
            foreach (SystemLanguage x in MatchHandler.DefaultLanguages)
                languageFilterDropdown.options.Add(new TMP_Dropdown.OptionData(x.ToString()));
            
            gameModeFilterDropdown.Configure(MatchHandler.GameModes,
                (index, mode) => MenuSceneManager.GameModeNameDictionary[mode.gameMode]);

            // Plain assignment replaces any handlers already attached, and the += below adds a
            // second one. Opening the dropdown first resets the option parent's scale to 1, then
            // force-clears the selected room.
            mapFilterDropdown.onDropdownOpened = delegate
            {
                mapFilterDropdown.optionParent.GetComponent<RectTransform>().localScale = Vector3.one;
            };
            mapFilterDropdown.onDropdownOpened += delegate
            {
                ClearSelectedRoom(selectedRoom, true);
            };
            // A language change also force-clears the selected room.
            languageFilterDropdown.onValueChanged.AddListener(delegate
            {
                ClearSelectedRoom(selectedRoom, true);
            });
            gameModeFilterDropdown.onDropdownOpened = delegate
            {
                gameModeFilterDropdown.optionParent.GetComponent<RectTransform>().localScale = Vector3.one;
            };
            gameModeFilterDropdown.onDropdownOpened += delegate
            {
                ClearSelectedRoom(selectedRoom, true);
            };
        }
        
        public void TransitionedTo()
        {
            NetworkManager.UpdateRoomList();
        }

        public void SetSelectedRoom(RoomPrefabHandler room)
        {
            // Selecting the room the client is already in changes nothing.
            if (PhotonNetwork.CurrentRoom == room.room) return;
            SetJoinGameButton(true);
            selectedRoom = room;
            selectedRoom.JoinRoomBtn.animator.SetBool("Pop",true);
            selectedRoom.ButtonAnimator.enabled = true;
            // Every other listed room loses its pop state, except the one the client is currently
            // in.
            foreach (RoomPrefabHandler roomHandler in NetworkManager.Instance.roomPrefabs)
            {
                if (roomHandler.room == PhotonNetwork.CurrentRoom ||
                    roomHandler.room == selectedRoom.room) continue;
                roomHandler.JoinRoomBtn.animator.SetBool("Pop",false);
            }
        }

        public void ClearSelectedRoom(RoomPrefabHandler room, bool force = false)
        {
            // Acts only outside a room, checked on both PhotonNetwork and its networking client.
            // Without force, it clears only when the given room is not the selected one.
            if (PhotonNetwork.CurrentRoom == null && PhotonNetwork.NetworkingClient.CurrentRoom == null && (room != selectedRoom || force))
            {
                SetJoinGameButton(false);
                selectedRoom = null;
                foreach (RoomPrefabHandler roomHandler in NetworkManager.Instance.roomPrefabs)
                    roomHandler.JoinRoomBtn.animator.SetBool("Pop",false);
            }
        }

        public void JoinSelectedRoom()
        {
            if (PhotonNetwork.CurrentRoom != null || PhotonNetwork.NetworkingClient.CurrentRoom != null) return;
            // Takes the selection and clears the field before joining.
            RoomPrefabHandler room = selectedRoom;
            selectedRoom = null;
            MainMenuManager.OpenLoadingScreen(BuiltInLoadingScreen.joiningRoom);
            try
            {
                // The player's loadout is sent only when the room's custom properties hold a game
                // mode whose z flag is set; otherwise null is passed.
                PhotonNetwork.JoinRoom(room.room.Name, (room.room.CustomProperties.TryGetValue
                    (MatchHandler.CustomGameMode.Key, out object gameMode) && 
                    MatchHandler.GetGameModeFromCollectionValue((GameModes)gameMode).z)? PlayerLoadOuts.loadOut : null);
            }
            catch
            {
                // If JoinRoom throws, the room list is refreshed with true instead.
                NetworkManager.UpdateRoomList(true);
                return;
            }
        }
        
        public void SetJoinGameButton(bool interactable) => joinGameButton.SetInteractable(interactable);
        public void SetRefreshButton(bool interactable) => refreshRoomsButton.SetInteractable(interactable);

        public ModularUIButtonHandler.ButtonTypes GetRefreshButtonType()
            => refreshRoomsButton.buttonType;
        
        public void ToggleFilterMenu()
        {
            // Opens only when the menu is closed and the unfiltered room list is empty; any other
            // call closes it. For example, a closed menu with three unfiltered rooms stays closed.
            bool open = !filterMenu.activeSelf && NetworkManager.Instance.unfilteredRooms.Count == 0;
            filterMenu.SetActive(open);
            SelectFilterButton(open);
        }
        public bool IsFilterMenuActive() => filterMenu.activeSelf;
        /// <summary>
        /// The filter button uses the Selected style while the menu is open and Normal otherwise.
        /// </summary>
        public void SelectFilterButton(bool select)
            => filterButton.st = !select? ModularUIButtonHandler.ButtonStates.Normal : ModularUIButtonHandler.ButtonStates.Selected;
    }
}
