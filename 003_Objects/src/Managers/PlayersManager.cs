using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Objects;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The votes each player got in a meeting, by the voted player's id. A player no vote has
    /// been recorded for has an empty list.
    /// </summary>
    public class VoteTable : Dictionary<string, List<string>>
    {
        public new List<string> this[string playerId]
        {
            get
            {
                if (!TryGetValue(playerId ?? string.Empty, out List<string> votes))
                {
                    votes = new List<string>();
                    base[playerId ?? string.Empty] = votes;
                }
                return votes;
            }
            set => base[playerId ?? string.Empty] = value;
        }
    }

    /// <summary>
    /// A player's life as the meeting's cards read it: its id, role, whether it lives and whether
    /// it only watches. It sits on the player's entity.
    /// </summary>
    public class PlayerEntityHP : MonoBehaviour
    {
        private PlayableEntity entity;

        public PlayableEntity Entity => entity != null ? entity : entity = GetComponent<PlayableEntity>();

        public string id => Entity != null ? Entity.UserID : null;

        public RoleType roleType => Entity != null && Entity.PlayerRole != null ? Entity.PlayerRole.RoleType : RoleType.None;

        /// <summary>Whether the player only watches the match (a spectator).</summary>
        public bool IsObserver => Entity != null && Entity.IsSpectator;

        public bool IsAlive() => Entity != null && Entity.IsAlive;

        public bool IsNotMysteryGoose() => Entity == null || !Entity.playerInfo.isMysteryGoose;

        /// <summary>The component of the entity (added on first use).</summary>
        public static PlayerEntityHP Of(PlayableEntity entity)
        {
            if (entity == null)
                return null;
            PlayerEntityHP hp = entity.GetComponent<PlayerEntityHP>();
            return hp != null ? hp : entity.gameObject.AddComponent<PlayerEntityHP>();
        }
    }

    /// <summary>
    /// The players of the match as the meeting's cards see them: their entities and infos by id
    /// or by their place in the match, the local player, and the votes each one got.
    /// </summary>
    public partial class PlayersManager
    {
        private static PlayersManager instance;

        public static PlayersManager Instance => instance ??= new PlayersManager();

        /// <summary>The votes each player got in the meeting, by player id.</summary>
        public readonly VoteTable allPlayersVotesDic = new VoteTable();

        /// <summary>The controller the local player plays with (null while none is assigned).</summary>
        public NMyController localController;

        /// <summary>The match's players in the order they were assigned (by actor number).</summary>
        public List<PlayableEntity> AssignedEntities =>
            PlayableEntity.PlayableEntities.Values.Where(e => e != null).OrderBy(e => e.GetActorNumber()).ToList();

        /// <summary>The local player.</summary>
        public PlayerEntityHP localPlayerHP => PlayerEntityHP.Of(PlayableEntity.Instance);

        /// <summary>The entity the local player controls (the local player's own).</summary>
        public PlayerEntityHP localEntityHP => localPlayerHP;

        /// <summary>The bot the local player drives in the sandbox (null when it drives none).</summary>
        public PlayerEntityHP localBotHP
        {
            get
            {
                PlayableEntity bot = GetPlayerEntityInfoFromPlayerEntityListByIdAssigned(ConnectionManager.Instance.sandboxBotIndex) is PlayableEntityInfo info
                    ? PlayableEntity.PlayableEntities.GetValueOrDefault(info.id)
                    : null;
                return bot != null && bot.IsFake ? PlayerEntityHP.Of(bot) : null;
            }
        }

        /// <summary>The local player's info.</summary>
        public PlayableEntityInfo localPlayerInfo =>
            PlayableEntity.Instance != null ? PlayableEntity.Instance.playerInfo : new PlayableEntityInfo();

        public PlayerEntityHP GetPlayerEntityFromPlayerEntityByIdInGame(string playerId) =>
            playerId != null && PlayableEntity.PlayableEntities.TryGetValue(playerId, out PlayableEntity entity)
                ? PlayerEntityHP.Of(entity)
                : null;

        /// <summary>The info of the player of the id; an empty info when no such player is in the game.</summary>
        public PlayableEntityInfo GetPlayerEntityInfoFromPlayerEntityListByIdInGame(string playerId) =>
            playerId != null && PlayableEntity.PlayableEntities.TryGetValue(playerId, out PlayableEntity entity) && entity != null
                ? entity.playerInfo
                : new PlayableEntityInfo { playerId = playerId };

        /// <summary>The info of the player at the place in the match; null when the place is empty.</summary>
        public PlayableEntityInfo GetPlayerEntityInfoFromPlayerEntityListByIdAssigned(int index)
        {
            List<PlayableEntity> entities = AssignedEntities;
            return index >= 0 && index < entities.Count ? entities[index].playerInfo : null;
        }

        /// <summary>The place in the match of the player of the id (-1 when none).</summary>
        public int GetAssignedIndex(string playerId) => AssignedEntities.FindIndex(e => e.UserID == playerId);
    }
}
