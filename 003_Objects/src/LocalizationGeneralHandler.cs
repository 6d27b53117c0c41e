/// <summary>
/// The general texts, by table and key.
/// </summary>
public static class LocalizationGeneralHandler
{
    /// <summary>The key's text of the table ("table/key") in the current language, or the key itself.</summary>
    public static string GetLocalizedString(string table, string key) => Managers.LocalizationManager.Ins.GetEntry(table + "/" + key, key);
}
