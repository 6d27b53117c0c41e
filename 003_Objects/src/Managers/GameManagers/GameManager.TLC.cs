using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>The squad match's state: its zone settings and rings, the players, and the round's flags.</summary>
    public partial class GameManager
    {
        /// <summary>The match's zone settings.</summary>
        public TLCMatchConfig myConfig = new();

        /// <summary>The players of the match by id.</summary>
        public Dictionary<string, PlayerController> players = new();

        /// <summary>The local player's part in the match.</summary>
        public Role role = Role.Survivor;

        /// <summary>Whether the match being played is a squad (TLC) match.</summary>
        public bool isTLCGameMode;

        /// <summary>Set once the round is over.</summary>
        public bool isTLCRoundOver;

        /// <summary>Set while a cutscene plays.</summary>
        public bool isInCutscene;

        /// <summary>The spawn area (grid cell) the local player started in.</summary>
        public int playerGridPos;

        /// <summary>How many zone changes a replayed zone had gone through.</summary>
        public int specificZoneChange;

        /// <summary>The closing zone (red ring) now.</summary>
        public Vector2 redRingPosition;
        public float redRingSize;
    }
}
