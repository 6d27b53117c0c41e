using Managers;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class PlayableEntity
    {
        /// <summary>The player's id, as the lounge games name it.</summary>
        public string playerId => UserID;

        /// <summary>The player's job in the match: their role.</summary>
        public RoleType characterJob => PlayerRoles.GetPlayerRoleType(this);

        /// <summary>The player's record as the lounge games read it.</summary>
        public PlayerDataBase GetPlayerDataBase => new PlayerDataBase(this);
    }
}
