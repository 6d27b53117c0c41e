/// <summary>A bot playing a player's entity (run by the master client): what it has collected.</summary>
public class PlayerBot
{
    /// <summary>The pickups the bot collected this round.</summary>
    public int CollectedPickups { get; private set; }

    public void CollectPickup(int count) => CollectedPickups += count;
}
