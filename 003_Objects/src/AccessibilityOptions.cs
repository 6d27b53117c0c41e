/// <summary>
/// The values of AccessibilityOptions that TransitionScreen.cs name.
/// </summary>
public enum AccessibilityOptions
{
    DisableScreenFlashing,
    DisableFlashKey
}
