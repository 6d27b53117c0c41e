using UnityEngine;

/// <summary>A player of the lobby as the master server knows them: their id and whether they are ready.</summary>
public class MasterPlayerEntityHandler : MonoBehaviour
{
    [SerializeField] private string playerID;

    /// <summary>The player is ready to start.</summary>
    public bool isReady;

    public string GetPlayerID() => playerID;

    public void SetPlayerID(string id) => playerID = id;

    private void OnEnable() => LobbyTeamHandler.AddLobbyPlayer(this);

    private void OnDisable() => LobbyTeamHandler.RemoveLobbyPlayer(this);
}
