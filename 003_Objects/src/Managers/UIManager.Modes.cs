/*
 * Gives static access to the mode UI panels. Each property asks Part for the manager's serialized
 * reference and falls back to a scene search when the manager or its field is missing.
 */
using UnityEngine;

namespace Managers
{
    public partial class UIManager
    {
        [SerializeField] private InGameUI gameUI;
        [SerializeField] private HudUI hudUI;
        [SerializeField] private PossessContextUI possessContextUI;
        [SerializeField] private PopupsUI popupsUI;

        /// <summary>The modes' in-game UI (the manager's, else the one in the scene).</summary>
        public static InGameUI Game => Part(i => i.gameUI);

        public static HudUI Hud => Part(i => i.hudUI);

        public static PossessContextUI PossessContext => Part(i => i.possessContextUI);

        public static PopupsUI Popups => Part(i => i.popupsUI);

        private static T Part<T>(System.Func<UIManager, T> own) where T : Object
        {
            // With no manager instance, own is never called and the search below runs.
            T part = Instance != null ? own(Instance) : null;
            // The Unity null check treats destroyed objects as missing; passing true lets
            // FindObjectOfType also return inactive objects.
            return part != null ? part : FindObjectOfType<T>(true);
        }
    }
}
