using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;

namespace Managers.GameManagers
{
    public abstract partial class GameModeManager
    {
        private RoundManager rounds;
        private GameModeStats stats;

        /// <summary>The connection the mode plays over.</summary>
        public NetworkConnection Network => Managers.Network.CurrentConnection;

        /// <summary>The mode's rounds.</summary>
        public RoundManager Rounds => rounds ??= new RoundManager();

        /// <summary>The stats the mode records in the match.</summary>
        public GameModeStats Stats => stats ??= new GameModeStats();

        /// <summary>Whether the match is an annexation (no one is revived in it).</summary>
        public bool IsAnnexation { get; set; }

        /// <summary>The sandbox's entities playing the role.</summary>
        public List<PlayableEntity> PlayersFilteredByRole(RoleType role) =>
            Managers.Sandbox.AllPlayableEntities.Where(p => p.Playable.EntityType == role).ToList();
    }
}
