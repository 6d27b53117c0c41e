using Photon.Realtime;

/// <summary>
/// Keys of the per-player values kept in a Photon player's custom properties.
/// </summary>
public enum EPlayerProperty
{
    PlayerId,
    PlayerName,
    PlayerPosition,
    PlayerProfilePicture,
    PlayerReportedId,
    PlayerRoleTypeClassic,
    PlayerRoleTypeLiteral,
    PlayerReincarnated,
    PlayerHelium,
    PlayerHeliumLevel,
    PlayerHeliumDistance,
    PlayerMovementSpeed,
    PlayerSabotage
}

/// <summary>
/// Reads a player's custom properties by their <see cref="EPlayerProperty"/> key.
/// </summary>
public static class EPlayerPropertyExtensions
{
    /// <summary>
    /// The value stored under the key, or the type's default when the player has none; the id and the name are
    /// the player's own (its user id and nickname, which the room gives it on joining).
    /// </summary>
    public static T Get<T>(this Player player, EPlayerProperty property)
    {
        object stored = property switch
        {
            EPlayerProperty.PlayerId => player?.UserId,
            EPlayerProperty.PlayerName => player?.NickName,
            _ => player?.CustomProperties[property]
        };
        return stored is T value ? value : default;
    }

    /// <summary>Whether the player is currently marked as sabotaging.</summary>
    public static bool GetSabotage(this Player player)
    {
        return player.Get<bool>(EPlayerProperty.PlayerSabotage);
    }
}
