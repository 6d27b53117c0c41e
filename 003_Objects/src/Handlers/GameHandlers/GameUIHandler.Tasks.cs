using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using TMPro;
using UnityEngine;

namespace Handlers.GameHandlers
{
    /// <summary>The game UI's list of the local player's tasks.</summary>
    public partial class GameUIHandler
    {
        [SerializeField] private TMP_Text playerTasksText;

        /// <summary>Lists the names of the local player's tasks, one a line.</summary>
        public void UpdatePlayerTasksList()
        {
            var player = PlayableEntity.Instance;
            if (playerTasksText == null || player == null || player.taskComponent == null)
                return;
            playerTasksText.text = string.Join("\n", player.taskComponent.tasks.Where(t => t != null).Select(t => t.taskName));
        }
    }
}
