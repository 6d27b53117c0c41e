/// <summary>
/// The values of EInput that ClippyTutorialManager.cs name.
/// </summary>
public enum EInput
{
    READY
}
