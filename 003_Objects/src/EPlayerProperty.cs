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
    /// <summary>The value stored under the key, or the type's default when the player has none.</summary>
    public static T Get<T>(this Player player, EPlayerProperty property)
    {
        return player?.CustomProperties[property] is T value ? value : default;
    }

    /// <summary>Whether the player is currently marked as sabotaging.</summary>
    public static bool GetSabotage(this Player player)
    {
        return player.Get<bool>(EPlayerProperty.PlayerSabotage);
    }
}
