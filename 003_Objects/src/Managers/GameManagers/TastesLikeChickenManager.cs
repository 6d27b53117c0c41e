using System.Collections.Generic;
using Assets.Scripts.Managers.ConnectionManagers;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>
    /// The team chase mode: the team that won, the players of a team (a team is named by its role),
    /// its setup (the game's mode data, as the mode preloads), its events module (made as the game
    /// loads, listening until the mode unloads), and the revives sent to the host.
    /// </summary>
    public class TastesLikeChickenManager : GameModeManager, IGameMode
    {
        [SerializeField] private GameModeSetup_TLC setup;

        private TastesLikeChickenEvents eventsModule;

        /// <summary>The team that won (0: the geese).</summary>
        public int TeamWon { get; set; }

        public GameModeSetup_TLC Setup => setup;

        public List<PlayableEntity> PlayersFilteredByTeam(RoleType team) => PlayersFilteredByRole(team);

        /// <summary>Sends the revives (each a serialised instruction) to the host.</summary>
        public void ReviveMe(string[] respawnJson) => Network.UserSendInstructionToServer(this, respawnJson);

        public void OnGameModePreload()
        {
            setup = LoadSetup<GameModeSetup_TLC>();
        }

        public void OnGameModeLoad(GameModeUI _ui)
        {
            eventsModule = new TastesLikeChickenEvents { Owner = this };
            eventsModule.Listen();
        }

        public void OnGameModeUnload()
        {
            eventsModule?.StopListening();
            eventsModule = null;
        }

        public void OnGameModeStart()
        {
        }

        public void OnGameModeStop()
        {
        }

        public void OnReconnectGame(ReconnectionData _data)
        {
        }

        public void OnReconnectLocalPlayer(ReconnectionData _data)
        {
        }

        public void OnReconnectOtherPlayers(ReconnectionData _data)
        {
        }

        public void OnSpectatorInfoReceived(SpectatorInfo _data, object[] _additionalData)
        {
        }

        public void OnPlayerDeath(bool _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed)
        {
        }

        public void OnPlayerQuit(PlayableEntity _leaver)
        {
        }
    }
}
