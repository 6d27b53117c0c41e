using System;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;

/// <summary>
/// How a player looks by default: its name and colour.
/// </summary>
public class PlayerOutfit
{
    public string PlayerName;
    public int ColorId;
}

/// <summary>
/// The record of a player in a match: it reads the state of the player's entity.
/// </summary>
public partial class PlayerData
{
    /// <summary>The entity the record belongs to in the running match; null outside one.</summary>
    [NonSerialized] public PlayableEntity Entity;

    public PlayerData() { }

    public PlayerData(PlayableEntity entity) => Entity = entity;

    public bool IsDead => Entity != null && Entity.IsDead;
    public bool dead => IsDead;

    /// <summary>Whether an AI plays the entity.</summary>
    public bool isAI => Entity is AIController;

    /// <summary>The player's control (its network face).</summary>
    public PlayerControl Object => Entity != null ? Entity.Player : null;

    /// <summary>Whether the player has left the match.</summary>
    public bool Disconnected => Entity == null;

    /// <summary>The id of the player who killed this one; null while it lives or when no player did.</summary>
    public string KillerId;

    /// <summary>The player's user id, and the name it plays under.</summary>
    public string PlayerId => Entity != null ? Entity.UserID : null;

    /// <summary>The id of the player owning the entity.</summary>
    public string ownerId => PlayerId;
    public string Nickname => Entity != null ? Entity.Name : string.Empty;

    /// <summary>The room the player stands in.</summary>
    public string RoomName => Entity != null ? Entity.RoomName : string.Empty;

    /// <summary>Whether the player may see who killed the owner (a killer's effect).</summary>
    public bool CanSeeOwnerKiller;

    /// <summary>The transform the player's animations play on.</summary>
    public UnityEngine.Transform AnimationEntity => Entity != null ? Entity.transform : null;

    /// <summary>Whether the player is away from keyboard, and whether it is held (by a role's ability).</summary>
    public bool AFKStatus;
    public bool IsHeld;

    /// <summary>The player's default look: its name and colour.</summary>
    public PlayerOutfit DefaultOutfit => new PlayerOutfit
    {
        PlayerName = Entity != null ? Entity.Name : string.Empty,
        ColorId = Entity != null ? Entity.ColorId : 0
    };
}
