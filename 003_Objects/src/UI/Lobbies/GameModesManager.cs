using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

namespace UI.Lobbies
{
    /// <summary>
    /// The modes the lobby hall offers, by id, and its lobbies.
    /// </summary>
    public class GameModesManager : MonoBehaviour
    {
        /// <summary>
        /// Finds lobbies to join.
        /// </summary>
        public class Lobbies
        {
            /// <summary>Joins a pro lobby with the player's parameters (any open one).</summary>
            public bool FindProLobbyWithSameParameters() => PhotonNetwork.JoinRandomRoom();
        }

        public static GameModesManager App;

        /// <summary>The ids of the modes the hall knows.</summary>
        public List<int> modeIds = new List<int>();

        public readonly Lobbies LobbiesController = new Lobbies();

        private void Awake() => App = this;

        public bool ModeIDExists(int id) => modeIds.Contains(id);
    }
}
