using UnityEngine;

namespace Prefabs.UI.Task_Panels.Minigame_Parent.Prefabs
{
    /// <summary>
    /// Put on a minigame panel that runs as an activity: the panel's full game (its sprites, sounds
    /// and reel input) is on while it is there.
    /// </summary>
    public class ActivityManager : MonoBehaviour
    {
        /// <summary>Whether the panel's activity is running (the panel is open).</summary>
        public bool IsRunning => isActiveAndEnabled;
    }
}
