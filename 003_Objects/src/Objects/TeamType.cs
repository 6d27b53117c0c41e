using Handlers.GameHandlers.PlayerHandlers;

namespace Objects
{
    /// <summary>The sides of a match: the players playing, and the spectators (the dead and the watchers).</summary>
    public enum TeamType
    {
        Players,
        Spectators
    }

    /// <summary>Which side each player is on.</summary>
    public static class Teams
    {
        /// <summary>The player's side: spectators are the dead, the watchers and the players no longer in the room.</summary>
        public static TeamType GetTeam(string playerId) =>
            playerId != null && PlayableEntity.PlayableEntities.TryGetValue(playerId, out PlayableEntity entity) && entity != null
            && entity.IsAlive && !entity.IsSpectator
                ? TeamType.Players
                : TeamType.Spectators;
    }
}
