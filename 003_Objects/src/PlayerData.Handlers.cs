/// <summary>
/// The record's ids as the map handlers read them.
/// </summary>
public partial class PlayerData
{
    /// <summary>A player's id in the match.</summary>
    public class UserPlayerId
    {
        public string PlayerId;
    }

    /// <summary>The id of the player the record belongs to.</summary>
    public UserPlayerId UPlayerId => new UserPlayerId { PlayerId = Entity != null ? Entity.Id : null };
}
