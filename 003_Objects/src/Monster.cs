using Handlers.GameHandlers.PlayerHandlers;

/// <summary>The monster of a Fowl Play match: an AI entity that catches players.</summary>
public class Monster : AIController
{
    /// <summary>The players the monster holds.</summary>
    public class MonsterTaskHandler
    {
        public PlayableEntity[] currentlyCaughtPlayers = new PlayableEntity[0];
    }

    public readonly MonsterTaskHandler TaskHandler = new MonsterTaskHandler();
}
