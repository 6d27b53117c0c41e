using System.Collections.Generic;
using Handlers.SettingsHandler;

namespace Managers.SettingsManagers
{
    /// <summary>
    /// The float settings the setting widgets write, kept per (type, focus, control mode).
    /// </summary>
    public partial class SettingsController
    {
        private static readonly Dictionary<(BaseSetting.SettingType, int, int), float> floatSettings = new Dictionary<(BaseSetting.SettingType, int, int), float>();

        /// <summary>
        /// The setting objects of the control scheme page.
        /// </summary>
        public static class ControlScheme
        {
            public static readonly List<SettingObjectHandler> SettingObjects = new List<SettingObjectHandler>();
        }

        public static void SetFloatSetting((BaseSetting.SettingType type, int focus, int controlMode) setting, float value) => floatSettings[setting] = value;

        /// <summary>
        /// The stored value, or 0 when none was written; parent names the group the setting sits
        /// under and does not change where it is kept.
        /// </summary>
        public static float GetFloatSetting(BaseSetting.SettingType parent, BaseSetting.SettingType type, int focus, int controlMode) =>
            floatSettings.TryGetValue((type, focus, controlMode), out float value) ? value : 0f;
    }
}
