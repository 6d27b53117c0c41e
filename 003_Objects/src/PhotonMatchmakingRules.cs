using ExitGames.Client.Photon;
using Photon.Pun;

/// <summary>The matchmaking properties ("Rule0", "Rule1"...) the player's rooms are listed with.</summary>
public static class PhotonMatchmakingRules
{
    public const string RulePrefix = "Rule";

    /// <summary>Clears the rule from the room the player hosts (Photon removes a property set to null).</summary>
    public static void ClearPropertyOnAllRooms(int rule)
    {
        if (PhotonNetwork.InRoom && PhotonNetwork.IsMasterClient)
            PhotonNetwork.CurrentRoom.SetCustomProperties(new Hashtable { [RulePrefix + rule] = null });
    }
}
