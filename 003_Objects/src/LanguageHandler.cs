using UnityEngine;

/// <summary>The player's language (the system's until chosen), and the lock screen's text.</summary>
public class LanguageHandler : Singleton<LanguageHandler>
{
    public SystemLanguage Language = Application.systemLanguage;

    public string lockScreenText = "Offline";
}
