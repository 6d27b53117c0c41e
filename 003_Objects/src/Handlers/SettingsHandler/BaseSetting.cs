namespace Handlers.SettingsHandler
{
    /// <summary>
    /// The kinds of setting the setting widgets tell apart.
    /// </summary>
    public class BaseSetting
    {
        /// <summary>
        /// General is also the parent of a setting that sits under no other; the two sensitivity
        /// settings keep every sensitivity widget in step.
        /// </summary>
        public enum SettingType
        {
            General,
            SensitivityXK,
            SensitivityYK,
            FOV
        }
    }
}
