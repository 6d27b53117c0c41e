using UnityEngine;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The match's social actions: the hotkeys (Ctrl+Shift with F1, F2, F3, F4) that hide and show the players' names,
    /// the canvases, the local player, or all three (for a clean picture of the map).
    /// </summary>
    public static partial class MatchScene
    {
        static void BuildSocialActions()
        {
            StartSettings.Apply(Root("Social Actions").AddComponent<SocialActions>());
        }
    }
}
