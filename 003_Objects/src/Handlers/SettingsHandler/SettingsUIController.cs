using System.Collections.Generic;

namespace Handlers.SettingsHandler
{
    /// <summary>
    /// The settings screen: the setting objects it shows.
    /// </summary>
    public class SettingsUIController : SingletonMonoBehaviour<SettingsUIController>
    {
        public List<SettingObjectHandler> SettingObjects = new List<SettingObjectHandler>();
    }
}
