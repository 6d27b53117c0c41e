using System.Linq;
using Photon.Pun;
using Photon.Realtime;

/// <summary>The players' custom properties the TLC teams read, and the team names they are given.</summary>
public static class CustomProperties
{
    /// <summary>The property that says the player voted for the TLC surprise mode.</summary>
    public const string VotedForTlcSurprise = "VotedForTlcSurprise";

    /// <summary>How many team names there are to pick from.</summary>
    private const int TEAM_NAMES = 8;

    /// <summary>The player's property as a flag (false when unset).</summary>
    public static bool GetBool(Player player, string key) =>
        player != null && player.CustomProperties.TryGetValue(key, out object value) && value is bool flag && flag;

    /// <summary>The property of the room's player of that user id, as a flag.</summary>
    public static bool GetBool(string userId, string key) =>
        GetBool(PhotonNetwork.PlayerList.FirstOrDefault(player => player.UserId == userId), key);

    /// <summary>The team name picked for the player: the same for the same id (text key TLC/TEAM_NAME_n).</summary>
    public static string RandomTeamNamePicked(string playerId)
    {
        int hash = 0;
        foreach (char c in playerId ?? string.Empty)
            hash = unchecked(hash * 31 + c);
        return Objects.Language.Get("TLC/TEAM_NAME_" + (uint)hash % TEAM_NAMES);
    }
}
