using System.Collections.Generic;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>
    /// The team chase mode: the team that won, the players of a team (a team is named by its role),
    /// its setup, and the revives sent to the host.
    /// </summary>
    public class TastesLikeChickenManager : GameModeManager
    {
        [SerializeField] private GameModeSetup_TLC setup;

        /// <summary>The team that won (0: the geese).</summary>
        public int TeamWon { get; set; }

        public GameModeSetup_TLC Setup => setup;

        public List<PlayableEntity> PlayersFilteredByTeam(RoleType team) => PlayersFilteredByRole(team);

        /// <summary>Sends the revives (each a serialised instruction) to the host.</summary>
        public void ReviveMe(string[] respawnJson) => Network.UserSendInstructionToServer(this, respawnJson);
    }
}
