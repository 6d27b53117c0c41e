/// <summary>
/// The values of EInstructions that ClippyTutorialManager.cs name.
/// </summary>
public enum EInstructions
{
    CLICK
}
