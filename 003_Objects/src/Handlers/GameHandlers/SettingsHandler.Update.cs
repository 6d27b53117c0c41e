using Objects.UI;
using UnityEngine;

namespace Handlers.GameHandlers
{
    public partial class SettingsHandler
    {
        /// <summary>The setting takes the value; with save, the saved settings are written out at once.</summary>
        public static void UpdateSetting(SettingsCalls setting, string value, bool save)
        {
            PlayerPrefs.SetString(setting.ToString(), value);
            if (save)
                PlayerPrefs.Save();
        }
    }
}
