using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The running play: the players in it, and an object to run the play's coroutines on
    /// (made the first time it is asked for).
    /// </summary>
    public class PlayManager : MonoBehaviour
    {
        private static PlayManager instance;

        public static PlayManager Instance => instance != null ? instance : instance = new GameObject(nameof(PlayManager)).AddComponent<PlayManager>();

        private void Awake() => instance = this;

        /// <summary>Every player in the play.</summary>
        public List<PlayableEntity> GetAllPlayers() => PlayerController.PlayerControllers.Values.Cast<PlayableEntity>().ToList();
    }
}
