namespace Managers
{
    public partial class LocalizationManager
    {
        /// <summary>The text that stands for "no text" (an unused popup button).</summary>
        public static string EmptyDefault = string.Empty;

        public static LocalizationManager Instance => Ins;

        /// <summary>The key's text in the current language, or the key itself when it has none.</summary>
        public string GetString(string key) => GetEntry(key, key);

        /// <summary>A task's text (its key under "Tasks/"), or the key itself when it has none.</summary>
        public string GetTaskText(string key) => GetEntry("Tasks/" + key, key);

        /// <summary>The key's text in the current language, or the key itself when it has none.</summary>
        public static string Localize(string key) => Ins.GetString(key);
    }
}
