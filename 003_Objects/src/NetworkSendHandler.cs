using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Sends the room's shared events: world messages, the god chosen, the cooldown notice.
/// </summary>
public partial class NetworkSendHandler : Singleton<NetworkSendHandler>
{
    public const string MayanGodProperty = "mayanGod";

    /// <summary>The world message shown now.</summary>
    public string worldMessage;

    /// <summary>Shows the message to the world's players.</summary>
    public void OpenWorldMessagePanel(string message)
    {
        worldMessage = message;
        Debug.Log("[World] " + message);
    }

    /// <summary>Shares the god chosen with the room (a room property).</summary>
    public void MayanGodSetting(int godIndex)
    {
        if (PhotonNetwork.InRoom)
            PhotonNetwork.CurrentRoom.SetCustomProperties(new Hashtable { { MayanGodProperty, godIndex } });
    }

    /// <summary>Tells the players the feeding is on cooldown.</summary>
    public void NotifyOnCooldown() => OpenWorldMessagePanel(Langs.GetLang("WORLD_COOLDOWN"));
}
