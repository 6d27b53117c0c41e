using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Managers
{
    /// <summary>The decorations the match scrolls through over time (shown with the end of the game).</summary>
    public static class DecorationManager
    {
        /// <summary>The scene's scroll-time decorations (objects tagged ScrollTimeItem), by name.</summary>
        public static List<string> GetScrollTimeItems() =>
            GameObject.FindGameObjectsWithTag("ScrollTimeItem").Select(item => item.name).ToList();
    }
}
