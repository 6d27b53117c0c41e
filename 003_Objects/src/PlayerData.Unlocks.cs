using System.Collections.Generic;

public partial class PlayerData
{
    /// <summary>What the player has unlocked.</summary>
    [System.Serializable]
    public class Unlocks
    {
        /// <summary>The roles the player can play.</summary>
        public List<RoleType> roles = new List<RoleType>();
    }

    public Unlocks unlocks = new Unlocks();
}
