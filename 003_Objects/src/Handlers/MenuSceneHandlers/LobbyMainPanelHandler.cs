using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.CoreScripts;
using Objects.UI;
using UnityEngine;

namespace Handlers.MenuSceneHandlers
{
    /// <summary>
    /// The lobby panel: its tabs (create a room, the room list, find a game), the room search that
    /// fills the room list, the player's group, and the popup a search shows.
    /// </summary>
    public class LobbyMainPanelHandler : MonoBehaviour
    {
        public static LobbyMainPanelHandler Instance { get; private set; }

        public ELobbyTab currentTab = ELobbyTab.RoomList;
        public GameObject panelParent;
        public CanvasGroup panelCanvasGroup;
        public MainUIButtonHandler createRoomButton;
        public RoomsListHandler roomsList;
        public PopUpMessageHandler popUpMessageHandler;

        /// <summary>Whether the network's traffic is held back while the room list isn't shown.</summary>
        public bool enableNetworkTrafficBlocking = true;

        /// <summary>Seconds a search waits for the lobby's rooms.</summary>
        public float searchSeconds = 5f;

        /// <summary>The voice chat filter's keys, by the dropdown's value.</summary>
        public string[] voiceChatKeys = { "any", "on", "off" };

        /// <summary>The hosts whose rooms the player blocked.</summary>
        public readonly HashSet<string> blockedHosts = new HashSet<string>();

        public readonly LobbyDatabaseManager LobbyDatabaseManager = new LobbyDatabaseManager();
        public readonly LobbyGroup LocalGroup = new LobbyGroup();

        private Coroutine search;

        private void Awake() => Instance = this;

        private void OnDestroy()
        {
            if (Instance == this) Instance = null;
        }

        public bool IsOnTab(ELobbyTab tab) => currentTab == tab;

        public void OpenTab(ELobbyTab tab) => currentTab = tab;

        public void ResetPanel(bool show)
        {
            currentTab = ELobbyTab.RoomList;
            if (panelParent != null) panelParent.SetActive(show);
        }

        public void DisablePanel() => SetPanelInteractable(false);

        public void EnablePanel() => SetPanelInteractable(true);

        private void SetPanelInteractable(bool interactable)
        {
            if (panelCanvasGroup == null) return;
            panelCanvasGroup.interactable = interactable;
            panelCanvasGroup.blocksRaycasts = interactable;
        }

        public void DestroyRooms()
        {
            if (roomsList != null) roomsList.DestroyRooms();
        }

        public string GetInputKey(int value) => value >= 0 && value < voiceChatKeys.Length ? voiceChatKeys[value] : value.ToString();

        public bool IsFriendRoomBlocked(RoomInfo room) => room != null && room.hostName != null && blockedHosts.Contains(room.hostName);

        public void SearchInstance()
        {
            ForceCancelSearching();
            search = StartCoroutine(SearchRoom());
        }

        public void ForceCancelSearching()
        {
            if (search != null) StopCoroutine(search);
            search = null;
            if (popUpMessageHandler != null) popUpMessageHandler.Close();
        }

        /// <summary>Asks the lobby for its rooms and shows them in the room list (when the lobby answers in time).</summary>
        public IEnumerator SearchRoom()
        {
            NetworkManager.UpdateRoomList(true);
            float waited = 0f;
            while (NetworkManager.Instance.unfilteredRooms.Count == 0 && waited < searchSeconds)
            {
                waited += Time.deltaTime;
                yield return null;
            }
            if (popUpMessageHandler != null) popUpMessageHandler.Close();
            EnablePanel();
            if (roomsList != null)
            {
                roomsList.DestroyRooms();
                roomsList.InstantiateRooms(NetworkManager.Instance.unfilteredRooms.Select(RoomInfo.From).ToList());
                roomsList.Filter();
            }
            search = null;
        }
    }
}
