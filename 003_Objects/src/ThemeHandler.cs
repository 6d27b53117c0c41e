using UnityEngine;

/// <summary>
/// Which themed look a UI element takes in the light and in the dark theme.
/// </summary>
public class ThemeHandler : MonoBehaviour
{
    public enum ThemeType
    {
        Button
    }

    public enum StateType
    {
        CooldownText,
        ReadyButton
    }

    public ThemeType themeType;
    public StateType lightState;
    public StateType darkState;

    /// <summary>The name of the UI theme in use; empty when no ThemeSystem is in the scene.</summary>
    public static string GetUITheme() => ThemeSystem.instance ? ThemeSystem.instance.uiTheme : "";
}
