/// <summary>
/// The values of EInputActions that ClippyTutorialManager.cs name.
/// </summary>
public enum EInputActions
{
    USE,
    NONE,
    FIX1,
    SABOTAGE
}
