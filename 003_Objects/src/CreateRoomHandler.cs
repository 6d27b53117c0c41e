using System;
using System.Collections.Generic;
using Objects;
using Photon.Pun;
using UnityEngine;

/// <summary>
/// What the next game is made with: its region and map, whether it is a sandbox or a tutorial
/// and their settings, the rooms found to join (quick play's and the search's), and the regions
/// games are joined in.
/// </summary>
public partial class CreateRoomHandler : MonoBehaviour
{
    /// <summary>Run when the handler is ready to create games (set by the menu, invoked and kept).</summary>
    public static Action CreateHandlerReadyOnceAction;

    public string CreateGameRegion = "eu";
    public int LocationIndex;
    /// <summary>The game mode of the game made (the room's mode property).</summary>
    public EGameMode GameMode = EGameMode.Classic;
    public bool IsSandbox;
    public bool IsTutorial;
    public HangingOutInfo HangingOutInfo = new HangingOutInfo();
    public SandboxInfo SandboxInfo = new SandboxInfo();
    public TutorialInfo TutorialInfo = new TutorialInfo();

    public bool InQuickPlay;
    public int RoomSelected;
    public List<string> JoinGameRegions = new List<string> { "eu", "us", "asia" };
    public List<LobbyRoomInfo> ExploreGameRooms = new List<LobbyRoomInfo>();

    /// <summary>Games can be made once the client is connected and ready.</summary>
    public bool AbleToCreateGame => PhotonNetwork.IsConnectedAndReady;

    /// <summary>Quick play into a random room of the mode.</summary>
    public void CreateMystery(int gamemode)
    {
        InQuickPlay = true;
        PhotonNetwork.JoinRandomRoom(new ExitGames.Client.Photon.Hashtable { [Managers.RoomManager.GameModeKey] = ((EGameMode)gamemode).ToString() }, 0);
    }

    /// <summary>
    /// The room chosen has nobody in it (its owner left): the player joins it as its new owner and
    /// true is answered; otherwise false.
    /// </summary>
    public bool HandleJoinLobbyWithoutOwner()
    {
        List<LobbyRoomInfo> rooms = InQuickPlay ? ExploreGameRooms : GameCreator.Instance.RoomsFromSearch;
        int index = InQuickPlay ? 0 : RoomSelected;
        if (index < 0 || index >= rooms.Count || rooms[index].PlayerCount > 0) return false;
        return PhotonNetwork.JoinOrCreateRoom(rooms[index].Name, new Photon.Realtime.RoomOptions(), null);
    }
}
