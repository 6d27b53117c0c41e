/// <summary>The task panels' texts.</summary>
public partial class LanguageManager
{
    /// <summary>Same as Instance, as the task panels write it.</summary>
    public static LanguageManager instance => Instance;

    /// <summary>A task's text (its key under "Tasks/"), or the key itself when it has none.</summary>
    public string GetTaskText(string key) => Managers.LocalizationManager.Ins.GetTaskText(key);
}
