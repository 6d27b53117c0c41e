using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>The goose's full-colour thumbnail (shown with faces that cover the eyes).</summary>
        public Sprite GooseThumbnailFullColor;

        private GamemodeHandler gamemodeHandler;

        /// <summary>Whether the match has started.</summary>
        public bool GameStarted => gameInProgress;

        /// <summary>The meeting's voting manager in the scene (null when there is none).</summary>
        public VotingManager GetVotingManager() => FindObjectOfType<VotingManager>();

        /// <summary>What the running mode allows the meeting.</summary>
        public GamemodeHandler GetGameModeHandler() => gamemodeHandler ??= new GamemodeHandler();

        /// <summary>The players of the match.</summary>
        public List<PlayableEntity> GetPlayers() => playerEntities;
    }
}
