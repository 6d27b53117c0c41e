using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;

namespace Data
{
    /// <summary>
    /// The vote ids of a match's players, by player id: a vote for a player is sent with the
    /// player's vote id. An id of no player (the skip card's) has the empty vote id, which marks a
    /// skip.
    /// </summary>
    public class VoteIdTable : Dictionary<string, string>
    {
        public new string this[string playerId]
        {
            get => playerId != null && TryGetValue(playerId, out string voteId) ? voteId : string.Empty;
            set => base[playerId ?? string.Empty] = value;
        }
    }

    public partial class DataManager
    {
        /// <summary>The vote ids of the match's real players (bots left out).</summary>
        public static VoteIdTable USERS_MATCH_DATA_VID => BuildVoteIds(includeBots: false);

        /// <summary>The vote ids of every player of an offline (sandbox) match, its bots too.</summary>
        public static VoteIdTable FAKE_ONLINE_MATCH_DATA_VID => BuildVoteIds(includeBots: true);

        private static VoteIdTable BuildVoteIds(bool includeBots)
        {
            VoteIdTable voteIds = new VoteIdTable();
            foreach (PlayableEntity entity in PlayableEntity.PlayableEntities.Values.Where(e => e != null && (includeBots || !e.IsFake)))
                voteIds[entity.UserID] = entity.UserID;
            return voteIds;
        }
    }
}
