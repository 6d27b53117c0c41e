using UnityEngine;

namespace Handlers.SettingsHandler
{
    /// <summary>
    /// The popups shared by every screen, among them the advanced debug panel.
    /// </summary>
    public class Popup_GlobalHandler : Singleton<Popup_GlobalHandler>
    {
        [SerializeField] private RectTransform advancedDebugPanel;

        /// <summary>The advanced debug panel (this object when none is set).</summary>
        public static Transform GetAdvancedDebugPanel() =>
            Instance.advancedDebugPanel != null ? Instance.advancedDebugPanel : Instance.transform;
    }
}
