using UnityEngine;
using Handlers.SettingsHandler;

namespace Handlers
{
    /// <summary>
    /// The overlay shown over every game mode's settings: the categories and settings all modes
    /// share.
    /// </summary>
    public class GameModeOverlayUI : MonoBehaviour
    {
        [SerializeField] private CategoryHandler[] commonCategories = new CategoryHandler[0];
        [SerializeField] private SettingObjectHandler[] commonSettings = new SettingObjectHandler[0];

        private static GameModeOverlayUI current;

        private void Awake() => current = this;

        private void OnDestroy()
        {
            if (current == this) current = null;
        }

        /// <summary>The shared categories (none without an overlay).</summary>
        public static CategoryHandler[] CommonCategories => current != null ? current.commonCategories : new CategoryHandler[0];

        /// <summary>The shared settings (none without an overlay).</summary>
        public static SettingObjectHandler[] CommonSettings => current != null ? current.commonSettings : new SettingObjectHandler[0];
    }
}
