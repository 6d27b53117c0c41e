using UnityEngine;

namespace Prefabs.UI.Task_Panels.Bonus
{
    /// <summary>The bonus minigame round in play (the one in the scene): whether the player plays it as the goalkeeper.</summary>
    public class MinigameBonus : MonoBehaviour
    {
        /// <summary>The bonus round in the scene; none outside one.</summary>
        public static MinigameBonus Instance { get; private set; }

        /// <summary>Set when the player plays the round as the goalkeeper (the keeper panel then runs on its own).</summary>
        public bool IsPlayingAsGoalkeeper;

        private void Awake() => Instance = this;

        private void OnDestroy()
        {
            if (Instance == this) Instance = null;
        }
    }
}
