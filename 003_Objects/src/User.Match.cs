namespace Objects;

/// <summary>Whether the local user is one of a name.</summary>
public partial class User
{
    /// <summary>Whether the local player's name is the name (ignoring case).</summary>
    public static bool MatchesUsername(string username) =>
        !string.IsNullOrEmpty(username) && string.Equals(Photon.Pun.PhotonNetwork.NickName, username, System.StringComparison.OrdinalIgnoreCase);
}
