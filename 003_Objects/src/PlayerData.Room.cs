using System.Collections.Generic;
using Objects;

/// <summary>The player's own room settings, starred roles and whether the controller UI shows.</summary>
public partial class PlayerData
{
    /// <summary>The roles a player marked with a star, by name.</summary>
    public class StarredRoles
    {
        public List<string> PossibleRoles = new List<string>();
    }

    public GameSettings Settings = new GameSettings();

    public StarredRoles StarredRoleSettings = new StarredRoles();

    public bool IsControllerUI;
}
