namespace Objects;

/// <summary>The player's info as the sandbox's vote panel shows it: looks, class, vote weight, elimination.</summary>
public partial class PlayableEntityInfo
{
    /// <summary>How the player looks.</summary>
    public PlayerCosmetics.Visual visual = new PlayerCosmetics.Visual();

    /// <summary>How much the player's vote counts.</summary>
    public int voteWeight = 1;

    /// <summary>The player's class: from its role (a dummy's when it plays none, or plays a sandbox dummy).</summary>
    public PlayerClassData playerClass =>
        playerRole == null || roleType == RoleType.Pony
            ? new DummyData()
            : new PlayerClassData
            {
                side = EntityRoleHandlers.GetRoleFaction(roleType),
                playerClassNameKey = roleType.ToString(),
                uiIcon = playerRole.icon
            };

    /// <summary>Out of the match (a ghost).</summary>
    public bool IsEliminated() => isGhost;
}
