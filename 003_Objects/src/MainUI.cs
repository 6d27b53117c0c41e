using I2.Loc;
using UnityEngine;

/// <summary>
/// The main UI's text source: looks translation ids up in the current language.
/// </summary>
public class MainUI : MonoBehaviour
{
    /// <summary>What GetTranslation gives for an id with no text.</summary>
    public const string MissingText = "NO TEXT. ALERT DEVELOPER.";

    private static MainUI instance;

    public static MainUI Instance => instance != null ? instance : instance = new GameObject(nameof(MainUI)).AddComponent<MainUI>();

    private void Awake()
    {
        instance = this;
    }

    public string GetTranslation(string translationId)
    {
        string text = LocalizationManager.GetTranslation(translationId);
        return string.IsNullOrEmpty(text) ? MissingText : text;
    }
}
