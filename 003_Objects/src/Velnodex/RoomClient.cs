using System;
using System.Collections.Generic;
using System.Linq;
using Handlers;
using Handlers.SettingsHandler;
using Managers.PlayerManagers;
using Objects;
using Photon.Pun;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

namespace Velnodex
{
    /// <summary>The local player as a member of the room: how it plays and whether it hosts.</summary>
    public class RoomMember
    {
        public ERoomMode Mode = ERoomMode.Online;

        /// <summary>The host is the room's master client.</summary>
        public bool IsHost() => PhotonNetwork.IsMasterClient;

        /// <summary>The room's master: its host.</summary>
        public bool IsRoomMaster() => IsHost();
    }

    /// <summary>The names the roles are shown under, and the roles each forced mode sets, by mode.</summary>
    public class CitizenSearcherHandler
    {
        public Dictionary<RoleType, string> RoleSettingsByType =
            Enum.GetValues(typeof(RoleType)).Cast<RoleType>().Distinct().ToDictionary(type => type, type => type.ToString());

        public Dictionary<EGameMode, Dictionary<RoleType, float>> Forced13SettingsByGameMode = new Dictionary<EGameMode, Dictionary<RoleType, float>>();
    }

    /// <summary>The roles of each faction handed out in the room's past games, and the ducks still owed.</summary>
    public class RoleHistory
    {
        private readonly Dictionary<ERoleFaction, int> optionCounts = new Dictionary<ERoleFaction, int>();

        /// <summary>The ducks owed to the next game.</summary>
        public int ReturnSomeDucks;

        public int GetOptionCount(ERoleFaction faction) => optionCounts.TryGetValue(faction, out int count) ? count : 0;

        public void AddOption(ERoleFaction faction) => optionCounts[faction] = GetOptionCount(faction) + 1;

        /// <summary>A new game starts the history over.</summary>
        public void NewGame()
        {
            optionCounts.Clear();
            ReturnSomeDucks = 0;
        }
    }

    /// <summary>The settings the host works on: the map's, the forced mode's, and the one shown now.</summary>
    public class HostSettings
    {
        private readonly ClientRoom room;

        public GameSettings MapSetting = new GameSettings();
        public GameSettings Forced13Setting = new GameSettings();
        public GameSettings CurrentInterfaceSetting;

        public HostSettings(ClientRoom room) => this.room = room;

        /// <summary>The room takes the settings shown (a copy of them).</summary>
        public void ApplySettings()
        {
            if (CurrentInterfaceSetting != null)
                room.GameSettings = new GameSettings(CurrentInterfaceSetting);
        }
    }

    /// <summary>How entering the room went.</summary>
    public class EnterRoomData
    {
        public bool IsSuccess;
    }

    /// <summary>The room the local player is in, as the settings see it.</summary>
    public class ClientRoom
    {
        /// <summary>The room's settings: each role the game has a class of holds its setting, off, in the order of the
        /// role types (the settings panel sends a role the room holds).</summary>
        public GameSettings GameSettings = new GameSettings
        {
            RoleSettings = PlayerRolesManager.RoleMap.Keys.OrderBy(type => type).Select(type => new RoleSetting { Type = type }).ToList()
        };
        public ERoomMode RoomMode = ERoomMode.Online;
        public readonly CitizenSearcherHandler CitizenSearcherHandler = new CitizenSearcherHandler();
        public readonly RoleHistory RoleHistory = new RoleHistory();
        public readonly HostSettings HostSettings;

        public ClientRoom() => HostSettings = new HostSettings(this);

        /// <summary>The host's actor number; -1 without a room.</summary>
        public int HostId => PhotonNetwork.CurrentRoom != null ? PhotonNetwork.CurrentRoom.MasterClientId : -1;

        /// <summary>The local player's actor number; -1 without a room.</summary>
        public int MyRoomPlayerID => PhotonNetwork.InRoom && PhotonNetwork.LocalPlayer != null ? PhotonNetwork.LocalPlayer.ActorNumber : -1;
    }

    /// <summary>
    /// The client side of the room: the room entered (made when the client joins a Photon room and
    /// dropped when it leaves; its settings panel loads the room's settings then), the local member,
    /// and the room screen's parts.
    /// </summary>
    public class RoomClient : MonoBehaviour
    {
        public static RoomClient Instance { get; private set; }

        public static ClientRoom CurrentRoom { get; private set; }

        public static readonly RoomMember Me = new RoomMember();

        /// <summary>The online overlay of the room screen.</summary>
        public MonoBehaviour OnlineHandler;
        public NewSettingsPanelHandler SettingsHandler;
        public GameMapHandler MapHandler;
        public Image GameModeImage;
        /// <summary>The Steam app that proximity chat needs.</summary>
        public AppId_t ProximityChatAppID;
        public EnterRoomData EnteredRoomData;

        private void Awake() => Instance = this;

        public bool IsInARoom() => PhotonNetwork.InRoom && CurrentRoom != null;

        private void Update()
        {
            if (PhotonNetwork.InRoom && CurrentRoom == null)
            {
                CurrentRoom = new ClientRoom();
                EnteredRoomData = new EnterRoomData { IsSuccess = true };
                if (SettingsHandler != null) SettingsHandler.OnRoomReady();
            }
            else if (!PhotonNetwork.InRoom && CurrentRoom != null)
                CurrentRoom = null;
        }
    }
}
