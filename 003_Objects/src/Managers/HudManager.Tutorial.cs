using System.Collections.Generic;
using UnityEngine;

namespace Managers
{
    public partial class HudManager
    {
        /// <summary>The sabotages the HUD shows as done.</summary>
        public readonly HashSet<string> completedSabotages = new HashSet<string>();

        /// <summary>When each action's button may be used again (in game time).</summary>
        public readonly Dictionary<EInputActions, float> readyTimes = new Dictionary<EInputActions, float>();

        public void HandleSabotageCompleted(string sabotageId) => completedSabotages.Add(sabotageId);

        /// <summary>Puts the action's button on cooldown for the seconds.</summary>
        public void SetCooldown(EInputActions action, float seconds) => readyTimes[action] = Time.time + seconds;

        public bool IsReady(EInputActions action) => !readyTimes.TryGetValue(action, out float ready) || Time.time >= ready;
    }
}
