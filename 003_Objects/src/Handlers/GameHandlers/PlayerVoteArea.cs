using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;

namespace Handlers.GameHandlers
{
    /// <summary>
    /// A player's place on the meeting's voting screen: whom it stands for and the votes it got.
    /// </summary>
    public class PlayerVoteArea
    {
        public PlayerVoteArea(PlayableEntity entity) => Entity = entity;

        public PlayableEntity Entity { get; }

        public int VotesReceived;

        public string PlayerName => Entity != null ? Entity.Name : string.Empty;

        public PlayerOutfit DefaultOutfit => Entity != null ? Entity.Data.DefaultOutfit : new PlayerOutfit();
    }

    /// <summary>
    /// Picks among the voting screen's places.
    /// </summary>
    public static class MeetingUtilities
    {
        /// <summary>A random place; null when there is none.</summary>
        public static PlayerVoteArea GetRandomVote(List<PlayerVoteArea> votes) => votes.GetRandomElement();
    }

    /// <summary>
    /// The voting screen's places of players, and the counting of their votes.
    /// </summary>
    public static class MeetingVoteUtilities
    {
        private static readonly List<PlayerVoteArea> areas = new List<PlayerVoteArea>();

        /// <summary>The places of the players (made once per player, then reused).</summary>
        public static List<PlayerVoteArea> PlayerControlsToVotes(List<PlayableEntity> players)
        {
            var result = new List<PlayerVoteArea>();
            foreach (var player in players.Where(p => p != null))
            {
                var area = areas.FirstOrDefault(a => a.Entity == player);
                if (area == null) areas.Add(area = new PlayerVoteArea(player));
                result.Add(area);
            }

            return result;
        }

        /// <summary>The names of the places, most voted first.</summary>
        public static List<string> MostVotedPlayerNames(List<PlayerVoteArea> votes) =>
            votes.OrderByDescending(v => v.VotesReceived).Select(v => v.PlayerName).ToList();

        /// <summary>The place of the player of that name; null when none.</summary>
        public static PlayerVoteArea GetPlayerVoteAreaWithPlayerName(string playerName) =>
            areas.FirstOrDefault(a => a.PlayerName == playerName);
    }
}
