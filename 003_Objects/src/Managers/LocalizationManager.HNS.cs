using Objects.PlayerRoles.HootAndSeek;

namespace Managers
{
    public partial class LocalizationManager
    {
        /// <summary>The key's text in the current language (every table reads the game's texts).</summary>
        public string GetLocalizedString(StringTableType table, string key) => GetString(key);
    }
}
